/*
 * Buys twelve hints straight from a Purchaser with no player or screen: a refused purchase leaves
 * the count at zero, and once the store approves, the next purchase adds twelve.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaserTests
{
    [Fact]
    public void HintsAreAddedOnlyWhenTheStoreApproves()
    {
        Game.Fresh();
        Purchaser purchaser = new GameObject("Controller").AddComponent<Purchaser>();
        Engine.Step();
        Engine.Step();
        purchaser.Buy12Hint();
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("Hint"));
        UnityPurchasing.approvePurchases = true;
        purchaser.Buy12Hint();
        Engine.Step();
        Assert.Equal(12, PlayerPrefs.GetInt("Hint"));
    }
}
