using SimpleJSON;
using Xunit;

public class SaveTests : Fresh
{
    [Fact]
    public void A_withdrawal_larger_than_the_balance_is_refused_and_the_balance_kept()
    {
        JSONClass save = new JSONClass();
        save["player"]["money"] = "0";
        PrefsJSON.EncodeText(save);
        MoneyTransaction.Refresh();
        MoneyTransaction.AddMoney(500, false);

        Assert.False(MoneyTransaction.DeleteMoney(600));
        Assert.Equal(500, MoneyTransaction.GetMoney());
        // Reloaded from the stored save, the refused withdrawal changed nothing there either.
        PrefsJSON.RefreshJSON();
        MoneyTransaction.Refresh();
        Assert.Equal(500, MoneyTransaction.GetMoney());
    }
}
