/*
 * Acts as a shared confirm-dialog controller. OpenSecondView stores the title, message, panel kind
 * and two callbacks, then opens the SecondSurePanel view, whose Start reads those fields from the
 * static instance. The OK or cancel button runs its stored callback, then Clear resets the state
 * and the view closes, so each callback fires at most once per opening.
 */
using System;
using UnityEngine;

public class SecondSure : MonoBehaviour
{
	public delegate void SureButtonHandle();

	public delegate void CancelButtonHandle();

	public string msg = "";

	public string titleStr = "";

	/// <summary>
	/// -1 means no kind; SecondSurePanel shows a button pair only for 0, 1 or 2.
	/// </summary>
	public int kindOfSecondPanel = -1;

	public static SecondSure instance;

	private SureButtonHandle sureButtonHandler;

	private CancelButtonHandle cancelButtonHandler;

	private SureButtonHandle _sureButton;

	private CancelButtonHandle _cancelButton;

	public event SureButtonHandle SureButtonEvent
	{
		// Lock-free add: the combine is retried until no other thread has replaced the delegate
		// between the read and the exchange.
		add
		{
			SureButtonHandle original;
			SureButtonHandle current = sureButtonHandler;
			do
			{
				original = current;
				SureButtonHandle combined = (SureButtonHandle)Delegate.Combine(original, value);
				current = System.Threading.Interlocked.CompareExchange(ref sureButtonHandler, combined, original);
			}
			while (current != original);
		}
		// Uses the same retry loop for removal.
		remove
		{
			SureButtonHandle original;
			SureButtonHandle current = sureButtonHandler;
			do
			{
				original = current;
				SureButtonHandle reduced = (SureButtonHandle)Delegate.Remove(original, value);
				current = System.Threading.Interlocked.CompareExchange(ref sureButtonHandler, reduced, original);
			}
			while (current != original);
		}
	}

	public event CancelButtonHandle CancelButtonEvent
	{
		add
		{
			CancelButtonHandle original;
			CancelButtonHandle current = cancelButtonHandler;
			do
			{
				original = current;
				CancelButtonHandle combined = (CancelButtonHandle)Delegate.Combine(original, value);
				current = System.Threading.Interlocked.CompareExchange(ref cancelButtonHandler, combined, original);
			}
			while (current != original);
		}
		remove
		{
			CancelButtonHandle original;
			CancelButtonHandle current = cancelButtonHandler;
			do
			{
				original = current;
				CancelButtonHandle reduced = (CancelButtonHandle)Delegate.Remove(original, value);
				current = System.Threading.Interlocked.CompareExchange(ref cancelButtonHandler, reduced, original);
			}
			while (current != original);
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public void SecondPanelResign(SureButtonHandle sureButton, CancelButtonHandle cancelButton)
	{
		SureButtonEvent += sureButton;
		CancelButtonEvent += cancelButton;
		// The last pair is remembered so that Clear can unsubscribe it.
		_sureButton = sureButton;
		_cancelButton = cancelButton;
	}

	public void Clear()
	{
		SureButtonEvent -= _sureButton;
		CancelButtonEvent -= _cancelButton;
		// Both handler fields are nulled anyway, which drops every subscriber, including ones from
		// earlier calls; titleStr is not reset.
		sureButtonHandler = null;
		cancelButtonHandler = null;
		msg = "";
		kindOfSecondPanel = -1;
	}

	public void OpenSecondView(SureButtonHandle sureButton, CancelButtonHandle cancelButton, int _kindOfSecondPanel, string _msg, string _title = "提  示")
	{
		titleStr = _title;
		kindOfSecondPanel = _kindOfSecondPanel;
		msg = _msg;
		SecondPanelResign(sureButton, cancelButton);
		UIManager.OpenView("SecondSurePanel", "None");
	}

	public void OnOKButton()
	{
		// Runs the static instance's handler and only then calls Clear, so anything the callback
		// registers through OpenSecondView is wiped as well.
		if (instance.sureButtonHandler != null)
		{
			instance.sureButtonHandler();
		}
		Clear();
		UIManager.CloseView("SecondSurePanel");
	}

	public void OnCancelButton()
	{
		if (instance.cancelButtonHandler != null)
		{
			instance.cancelButtonHandler();
		}
		Clear();
		UIManager.CloseView("SecondSurePanel");
	}
}
