// Stand-in for UnityEngine.UI and UnityEngine.Events: the graphics, effects, buttons, toggles and events
// that the scripts and the scenes use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
	}

	public class Shadow : MonoBehaviour
	{
		public Color effectColor = new Color(0, 0, 0, 0.5f);
	}

	public class Outline : Shadow { }

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool on = true;

		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
