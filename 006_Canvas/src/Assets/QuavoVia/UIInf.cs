/*
 * UI service contract covering alert tips, panels shown or fetched by name, and note panels.
 */
using UnityEngine;

public interface UIInf
{
	void ShowAlertTip(string message);

	void ShowPanel(string panelName, int depth = 0);

	GameObject getPanel(string panelName);

	void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "");
}
