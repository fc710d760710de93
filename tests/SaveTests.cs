using SimpleJSON;
using UnityEngine;
using Xunit;

public class SaveTests : Fresh
{
    [Fact]
    public void PrefsJSON_values_survive_a_reload_from_PlayerPrefs()
    {
        PrefsJSON.EncodeText(new JSONClass());
        PrefsJSON.Set("player", "local_name", "Ivan");
        PrefsJSON.Set("cars", "3", "buy", "true");

        PrefsJSON.RefreshJSON();

        Assert.Equal("Ivan", PrefsJSON.GetString("player", "local_name"));
        Assert.True(PrefsJSON.GetBool("cars", "3", "buy"));
    }

    [Fact]
    public void LocalJSON_is_stored_in_PlayerPrefs_and_read_back()
    {
        JSONClass prices = new JSONClass();
        prices["cars"]["1"]["price"] = "45000";
        LocalJSON.EncodeText(prices);
        LocalJSON.Set("cars", "2", "price", "15000");

        JSONNode stored = JSONNode.LoadFromCompressedBase64(PlayerPrefs.GetString("local_data"));

        Assert.Equal("15000", stored["cars"]["2"]["price"].Value);
        Assert.Equal(45000, LocalJSON.GetInt("cars", "1", "price"));
    }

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
        PrefsJSON.RefreshJSON();
        MoneyTransaction.Refresh();
        Assert.Equal(500, MoneyTransaction.GetMoney());
    }
}
