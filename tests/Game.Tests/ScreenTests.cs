/*
 * Tests the screen stack, the yes/no dialog, toasts and the digit widget against one UIManager
 * that the constructor builds under an inactive root. The constructor fills in the screen prefabs,
 * the toast prefab and the alert panel first, then activates the root and steps one frame. Each
 * test opens screens by name through UIManager's static calls and advances time with EngineHost.
 * Dispose destroys the root, and the next test's constructor builds it again.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Widgets;

// The UI root as the menu and game scenes hold it: a UIManager with its screen prefabs, the toast prefab and panel.
public class ScreenTests : System.IDisposable
{
    readonly GameObject root;
    readonly UIManager manager;

    public ScreenTests()
    {
        StartedGame.Ensure();
        root = new GameObject("UI Root");
        root.SetActive(false);
        manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        manager.viewList = new[] { HelpViewPrefab(), SecondSurePanelPrefab() };
        // The toast prefab carries a UILabel and an AlertItem; the toast test finds each shown
        // toast through that label.
        manager.alertObj = EngineHost.NewPrefab("Alert");
        manager.alertObj.AddComponent<UILabel>();
        manager.alertObj.AddComponent<AlertItem>();
        // The alert panel is parented under the root, so Dispose's single DestroyImmediate removes
        // it too.
        manager.alertPanel = new GameObject("AlertPanel").AddComponent<UIPanel>();
        manager.alertPanel.transform.parent = root.transform;
        root.AddComponent<SecondSure>();
        root.SetActive(true);
        // One step lets the components' Start run before any test calls the static UIManager
        // methods.
        EngineHost.Step();
    }

    /// <summary>
    /// Screens open under the root (asserted in the first test), so destroying the root removes
    /// every screen a test left open.
    /// </summary>
    public void Dispose() { Object.DestroyImmediate(root); }

    /// <summary>
    /// The content and uid labels are children of the prefab, so they are copied along with it. The
    /// help test reads both from the opened copy.
    /// </summary>
    internal static GameObject HelpViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("HelpView");
        prefab.AddComponent<UIPanel>();
        HelpView view = prefab.AddComponent<HelpView>();
        view.content = Child<UILabel>(prefab, "content");
        view.uidLable = Child<UILabel>(prefab, "uid");
        return prefab;
    }

    static GameObject SecondSurePanelPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("SecondSurePanel");
        prefab.AddComponent<UIPanel>();
        SecondSurePanel panel = prefab.AddComponent<SecondSurePanel>();
        panel.titleLab = Child<UILabel>(prefab, "title");
        panel.informationLab = Child<UILabel>(prefab, "info");
        // The six buttons are plain objects parented under the prefab so they are copied with it.
        // The dialog test expects kind 1 to show sure2 and hide sure1.
        panel.sure1Button = new GameObject("sure1");
        panel.cancel1Button = new GameObject("cancel1");
        panel.sure2Button = new GameObject("sure2");
        panel.close2Button = new GameObject("close2");
        panel.sure3Button = new GameObject("sure3");
        panel.cancel3Button = new GameObject("cancel3");
        foreach (GameObject button in new[] { panel.sure1Button, panel.cancel1Button, panel.sure2Button, panel.close2Button, panel.sure3Button, panel.cancel3Button })
            button.transform.parent = prefab.transform;
        return prefab;
    }

    [Fact]
    public void ScreensOpenByNameAboveTheLastAndCloseByName()
    {
        // The first screen opened by name is parented directly under the UI root.
        GameObject help = UIManager.OpenView("HelpView");
        Assert.Same(root.transform, help.transform.parent);
        // Opening a name that is already open returns the existing instance instead of a second
        // copy.
        Assert.Same(help, UIManager.OpenView("HelpView", "MenuView"));
        SecondSure.instance.OpenSecondView(() => { }, () => { }, 0, "?");
        GameObject sure = UIManager.FindOpenView("SecondSurePanel");
        // The asserted depths are 0 for the first screen and 100 for the dialog opened above it.
        // The alert panel sits above both at 200.
        Assert.Equal(0, help.GetComponent<UIPanel>().depth);
        Assert.Equal(100, sure.GetComponent<UIPanel>().depth);
        Assert.Equal(200, manager.alertPanel.depth);
        Assert.Same(sure, UIManager.GetFirstView());

        // An unknown name returns null and leaves the top of the stack as it was.
        Assert.Null(UIManager.OpenView("NoSuchView"));
        Assert.Same(sure, UIManager.GetFirstView());

        // CloseView takes the dialog off the stack at once, so the help screen is on top again and
        // CheckOpenView is false. The object itself is gone only after the next step; Unity's ==
        // null reports a destroyed object as null.
        UIManager.CloseView("SecondSurePanel");
        Assert.Same(help, UIManager.GetFirstView());
        Assert.False(UIManager.CheckOpenView("SecondSurePanel"));
        EngineHost.Step();
        Assert.True(sure == null);
    }

    [Fact]
    public void HelpShowsThePaySdksTextAndTheUserIdAndBackClosesIt()
    {
        HelpView help = UIManager.OpenView("HelpView").GetComponent<HelpView>();
        // The help text must equal the payment SDK's getHelp result and contain the billing word
        // checked on the next line. The uid label shows "ID: " followed by the device identifier.
        Assert.Equal(PaymentManager.instance.paymentSdk.getHelp(), help.content.text);
        Assert.Contains("计费", help.content.text);
        Assert.Equal("ID: " + SystemInfo.deviceUniqueIdentifier, help.uidLable.text);

        // Escape, seen on the next frame, closes the top screen; the stack is then empty and the
        // screen is destroyed.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Null(UIManager.GetFirstView());
        Assert.True(help == null);
    }

    [Fact]
    public void TheYesNoDialogCallsTheChosenHandlerOnceAndCloses()
    {
        List<string> calls = new List<string>();
        // Kind 1 with a message and a title. The step lets the panel run its frame code before its
        // labels and buttons are read.
        SecondSure.instance.OpenSecondView(() => calls.Add("ok"), () => calls.Add("cancel"), 1, "退出游戏?", "提示");
        EngineHost.Step();
        SecondSurePanel panel = UIManager.FindOpenView("SecondSurePanel").GetComponent<SecondSurePanel>();
        Assert.Equal("退出游戏?", panel.informationLab.text);
        Assert.Equal("提示", panel.titleLab.text);
        Assert.True(panel.sure2Button.activeSelf);
        Assert.False(panel.sure1Button.activeSelf);

        // OK calls only the ok handler, exactly once, and the panel is off the stack right away.
        panel.OnOKButton();
        Assert.Equal(new[] { "ok" }, calls);
        Assert.Null(UIManager.FindOpenView("SecondSurePanel"));

        // The second dialog uses kind 2 and no title. Cancel appends "cancel" after the earlier
        // "ok", so each dialog fired just the handler that was chosen.
        SecondSure.instance.OpenSecondView(() => calls.Add("ok"), () => calls.Add("cancel"), 2, "再来?");
        EngineHost.Step();
        UIManager.FindOpenView("SecondSurePanel").GetComponent<SecondSurePanel>().OnCancelButton();
        Assert.Equal(new[] { "ok", "cancel" }, calls);
    }

    [Fact]
    public void AToastShowsItsTextTweensAwayAndIsReusedFromThePool()
    {
        UIManager.ShowAlert("金币+100");
        // The toast is found as the UILabel under the alert panel.
        UILabel toast = manager.alertPanel.GetComponentInChildren<UILabel>();
        Assert.Equal("金币+100", toast.text);
        // After one second the toast is expected at y = 100 with full alpha, checked to three
        // decimals. After a second more it is inactive.
        EngineHost.RunFor(1f);
        Assert.Equal(100f, toast.transform.localPosition.y, 3);
        Assert.Equal(1f, toast.alpha, 3);
        EngineHost.RunFor(1f);
        Assert.False(toast.gameObject.activeSelf);

        // The second toast reuses the same label object: it is active again with the new text.
        // Assert.Single counts inactive children too (the true argument), so no second label was
        // made.
        UIManager.ShowAlert("钻石+10");
        Assert.True(toast.gameObject.activeSelf);
        Assert.Equal("钻石+10", toast.text);
        Assert.Single(manager.alertPanel.GetComponentsInChildren<UILabel>(true));
    }

    [Fact]
    public void DigitsAreLaidOutAsSpritesForEachNumber()
    {
        // The object stays inactive until the template sprite, gap and align are set, so UINum
        // wakes with them.
        GameObject go = new GameObject("score");
        go.SetActive(false);
        UINum num = go.AddComponent<UINum>();
        UISprite first = Child<UISprite>(go, "n");
        first.spriteName = "num0";
        first.width = 20;
        num.gap = 2;
        num.align = UIAlign.CENTRE;
        go.SetActive(true);

        // 305 gives three sprites, num3, num0 and num5, named from the template's "num" prefix.
        // CENTRE puts the middle digit at x = 0 and the others at -18 and 18. With width 20 and
        // gap 2, that spacing is the width less the gap.
        num.SetValue(305);
        UISprite[] digits = go.GetComponentsInChildren<UISprite>();
        Assert.Equal(new[] { "num3", "num0", "num5" }, System.Array.ConvertAll(digits, d => d.spriteName));
        Assert.Equal(new[] { -18f, 0f, 18f }, System.Array.ConvertAll(digits, d => d.transform.localPosition.x));

        // The call takes a prefix and the characters, and each sprite name is the prefix followed
        // by one character: "gold" with "x" and 7 gives goldx and gold7. The test steps once
        // before reading the sprites back.
        num.SetValue("gold", "x", 7, "");
        EngineHost.Step();
        digits = go.GetComponentsInChildren<UISprite>();
        Assert.Equal(new[] { "goldx", "gold7" }, System.Array.ConvertAll(digits, d => d.spriteName));
        // This object is not under the UI root, so Dispose would not remove it; it is destroyed
        // here.
        Object.DestroyImmediate(go);
    }
}
