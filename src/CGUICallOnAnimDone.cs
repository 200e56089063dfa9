/*
 * Forwards either animation callback as the configured control event, with index -1 and no
 * position.
 */
using UnityEngine;

 
public class CGUICallOnAnimDone : MonoBehaviour
{
	public string	m_EventName;
	
	public void	EventGUIIngameMenuHidden()
	{
		CControlEvents.ProcessControlEvents(m_EventName, -1, false, Vector3.zero);
	}
	
	public void	EventOnAnimDone()
	{
		CControlEvents.ProcessControlEvents(m_EventName, -1, false, Vector3.zero);
	}
}
