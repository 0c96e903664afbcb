/*
 * Tweened help popup that fills its text from the payment SDK and shows the player's uid each time
 * it is enabled; both close and back close it by Name.
 */
using UnityEngine;

public class HelpView:BaseTweenView {

    public const string Name = "HelpView";
    public UILabel content;
    public UILabel uidLable;

    void OnEnable(){
        content.text = PaymentManager.instance.paymentSdk.getHelp ();
        uidLable.text = "ID: "+AldeniaManager.instance.aldeniaSDK.getUid();
    }

    public void OnClose()
    {
        UIManager.CloseView(Name);
    }

    protected override void OnBack()
    {
        OnClose();
    }

}
