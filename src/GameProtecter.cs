using System;

public class GameProtecter {

	public static readonly GameProtecter GameProtecterRef = new GameProtecter();

	const int mask = 0x5A3C96E1;

	// Keeps an obscured copy of every protected value beside it.
	public void SetEncryptVariable(ref int value, ref string shadow, int v)
	{
		value = v;
		shadow = Convert.ToBase64String(BitConverter.GetBytes(v ^ mask));
	}
}
