/*
 * resultView only calls resultHead on the assigned _menu.
 */
using UnityEngine;

public class headresultAni : MonoBehaviour {
	public mainWinMenu _menu;
	
	public void resultView() {
		_menu.resultHead();
	}
}
