/// <summary>
/// The two app stores the code can choose between.
/// </summary>
public enum GooglePlayOrAmazon {
	GooglePlay,
	Amazon
}
