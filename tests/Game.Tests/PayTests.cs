using UnityEngine;
using Xunit;

public class PayTests
{
    public PayTests() { StartedGame.Ensure(); }

    [Fact]
    public void PayConfigAndChargeItemsComeFromTheShippedConfig()
    {
        PaymentManager pay = PaymentManager.instance;
        Assert.Equal(1000, PayConfigManager.getPayConfig(2).priceInCoin);
        Assert.Null(PayConfigManager.getPayConfig(99));
        Assert.Equal(8f, pay.getChargeItem(6).money);
        Assert.Equal("50钻石 或者 8元", pay.getChargeItem(6).desc);
    }

    [Fact]
    public void AMoneyChargeAnswersUnpaidAndTheFailureIsLogged()
    {
        PaymentManager pay = PaymentManager.instance;
        LogSender logSender = AldeniaManager.instance.logSender;
        int results = 0, lastResult = 0;
        OnPayResult listener = (request, result, chargeId, added) => { results++; lastResult = result; };
        pay.onPayResult += listener;
        int logs = Java.AldeniaLog.sent.Count;

        pay.StartCharge(7, 4);

        pay.onPayResult -= listener;
        Assert.Equal(1, results);
        Assert.NotEqual((int)PayResult.SUCCESS, lastResult);
        Assert.False(pay.getNearChargeItemContent().success);
        Assert.Equal(0f, pay.getChargePriceCountForToday());
        Assert.Contains("\"logid\":4", Java.AldeniaLog.sent[logs]);
        Assert.Contains("\"chargeId\":4", Java.AldeniaLog.sent[logs]);
    }
}
