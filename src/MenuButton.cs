/*
 * A Button that, when the pointer hovers over it, moves the object named Cursor vertically to its
 * own height and keeps the cursor's x and z. Awake looks the cursor up once by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuButton : Button, ISelectHandler
{
	RectTransform m_cursorTransform;

	protected override void Awake()
	{
		base.Awake();
		m_cursorTransform = GameObject.Find("Cursor").GetComponent<RectTransform>();
	}

	public override void OnPointerEnter(PointerEventData eventData)
    {
		base.OnPointerEnter(eventData);
		m_cursorTransform.position = new Vector3(m_cursorTransform.position.x, GetComponent<RectTransform>().position.y, m_cursorTransform.position.z);
    }
}
