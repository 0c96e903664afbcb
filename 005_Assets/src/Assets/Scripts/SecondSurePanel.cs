/*
 * Builds the confirm-dialog view: at Start it copies the title and message from
 * SecondSure.instance and shows the button pair for the chosen kind. Both buttons forward to
 * SecondSure.
 */
using UnityEngine;

public class SecondSurePanel : BaseTweenView
{
	public UILabel informationLab;

	public UILabel titleLab;

	public GameObject sure1Button;

	public GameObject cancel1Button;

	public GameObject sure2Button;

	public GameObject close2Button;

	public GameObject sure3Button;

	public GameObject cancel3Button;

	private void Start()
	{
		titleLab.text = SecondSure.instance.titleStr;
		informationLab.text = SecondSure.instance.msg;
		// Kinds 0, 1 and 2 each show one pair and hide the other two; any other value leaves the
		// buttons as they are in the scene.
		if (SecondSure.instance.kindOfSecondPanel == 0)
		{
			sure1Button.SetActive(true);
			cancel1Button.SetActive(true);
			sure2Button.SetActive(false);
			close2Button.SetActive(false);
			sure3Button.SetActive(false);
			cancel3Button.SetActive(false);
		}
		else if (SecondSure.instance.kindOfSecondPanel == 1)
		{
			sure1Button.SetActive(false);
			cancel1Button.SetActive(false);
			sure2Button.SetActive(true);
			close2Button.SetActive(true);
			sure3Button.SetActive(false);
			cancel3Button.SetActive(false);
		}
		else if (SecondSure.instance.kindOfSecondPanel == 2)
		{
			sure1Button.SetActive(false);
			cancel1Button.SetActive(false);
			sure2Button.SetActive(false);
			close2Button.SetActive(false);
			sure3Button.SetActive(true);
			cancel3Button.SetActive(true);
		}
	}

	public void OnOKButton()
	{
		// SecondSure runs the callback and then closes this view.
		SecondSure.instance.OnOKButton();
	}

	public void OnCancelButton()
	{
		SecondSure.instance.OnCancelButton();
	}
}
