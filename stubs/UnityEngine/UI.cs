// Stand-in for the Unity engine: UnityEngine.UI (Text, Image, Button, Toggle, ToggleGroup, InputField, ScrollRect). Nothing is drawn; state and events behave as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";

		// null reads back as "", as in Unity
		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1F;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		// kept in [0, 1]
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class Selectable : MonoBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public virtual bool IsInteractable()
		{
			return m_Interactable;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
		}

		// a left click on an active, enabled, interactable button invokes onClick
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
				return;
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;

		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				m_Group = value;
				SetToggleGroup(m_Group, true);
			}
		}

		// Raises onValueChanged only on a change. In a group, turning one on turns the others off;
		// turning off the last one on stays on (and raises true).
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if ((object)m_Group != null && isActiveAndEnabled)
				{
					if (m_IsOn || !m_Group.AnyTogglesOn())
					{
						m_IsOn = true;
						m_Group.NotifyToggleOn(this);
					}
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			ToggleGroup oldGroup = m_Group;
			if ((object)m_Group != null)
				m_Group.UnregisterToggle(this);
			if (setMemberValue)
				m_Group = newGroup;
			if ((object)newGroup != null && isActiveAndEnabled)
				newGroup.RegisterToggle(this);
			if ((object)newGroup != null && newGroup != oldGroup && m_IsOn && isActiveAndEnabled)
				newGroup.NotifyToggleOn(this);
		}

		void OnEnable()
		{
			SetToggleGroup(m_Group, false);
		}

		void OnDisable()
		{
			SetToggleGroup(null, false);
		}

		// a left click on an active, enabled, interactable toggle flips it
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
				return;
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		// the active toggles of this group, in the order they joined
		[NonSerialized] List<Toggle> m_Toggles = new List<Toggle>();

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		// turns off every other toggle of the group
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in m_Toggles.ToArray())
			{
				if (t != toggle)
					t.isOn = false;
			}
		}

		public bool AnyTogglesOn()
		{
			foreach (Toggle t in m_Toggles)
			{
				if (t.isOn)
					return true;
			}
			return false;
		}
	}

	public class InputField : Selectable
	{
		[SerializeField] string m_Text = "";

		// null reads back as ""
		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		[SerializeField] RectTransform m_Content;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}
	}
}
