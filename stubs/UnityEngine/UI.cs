// Stands in for the engine's UnityEngine.UI (not rebuilt): nothing is drawn; the widgets hold their
// state, Button/Toggle have Press() for the host's clicks, a ToggleGroup keeps one toggle on.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : UIBehaviour
{
	public Color color = Color.white;
	public float crossFadeAlpha = 1f;
	/// <summary>
	/// Duration and ignoreTimeScale are ignored and the alpha is only stored, at once; Unity fades
	/// the drawn alpha over the duration.
	/// </summary>
	public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => crossFadeAlpha = alpha;
}

public class Image : Graphic
{
	public Sprite sprite;
	public float fillAmount = 1f;
}

public class Text : Graphic
{
	public string text = "";
}

public class Selectable : UIBehaviour
{
	public bool interactable = true;
}

public class Button : Selectable
{
	public class ButtonClickedEvent : UnityEvent { }
	public ButtonClickedEvent onClick = new ButtonClickedEvent();
	public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
}

public class Toggle : Selectable
{
	public class ToggleEvent : UnityEvent<bool> { }
	public ToggleEvent onValueChanged = new ToggleEvent();
	ToggleGroup m_Group;
	bool m_IsOn;

	public ToggleGroup group
	{
		get => m_Group;
		set { m_Group = value; if (m_IsOn && value != null && isActiveAndEnabled) value.NotifyToggleOn(this); }
	}

	public bool isOn
	{
		get => m_IsOn;
		set
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			// There is no allowSwitchOff here, so switching off a group's last lit toggle always
			// relights it; Unity leaves it off when allowSwitchOff is set.
			if (m_Group != null && isActiveAndEnabled && (m_IsOn || !m_Group.AnyTogglesOn()))
			{
				m_IsOn = true;
				m_Group.NotifyToggleOn(this);
			}
			onValueChanged.Invoke(m_IsOn);
		}
	}

	public void Press() { if (interactable && isActiveAndEnabled) isOn = !isOn; }
}

public class ToggleGroup : UIBehaviour
{
	List<Toggle> Members() => new List<Toggle>(Object.FindObjectsOfType<Toggle>()).FindAll(t => t.group == this && t.isActiveAndEnabled);
	internal void NotifyToggleOn(Toggle toggle) { foreach (var t in Members()) if (t != toggle) t.isOn = false; }
	public bool AnyTogglesOn() => Members().Exists(t => t.isOn);
}

public class InputField : Selectable
{
	public class OnChangeEvent : UnityEvent<string> { }
	public OnChangeEvent onValueChanged = new OnChangeEvent();
	string m_Text = "";
	public string text { get => m_Text; set { value ??= ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); } }
}
