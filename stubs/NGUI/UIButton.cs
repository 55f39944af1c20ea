// Stand-in for part of the NGUI user-interface library: UIButton, which holds the handlers a tap on it runs (see Host.Click).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}
