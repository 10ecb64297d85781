/*
 * Checks that free drinks can be held only up to the hot-drinks balance, that a discount redeems
 * held drinks, and that releasing drinks gives back the balance they held.
 */
using TalvaTor;
using Xunit;

public class CustomerTests
{
    [Fact]
    public void FreeDrinksAreHeldWithinTheBalanceAndRedeemedByTheDiscount()
    {
        var customer = new Customer { Name = "Ann", Surname = "Smith", HotDrinksBalance = 2 };
        customer.AcquireFreeDrink();
        customer.AcquireFreeDrink();
        // The balance is 2, so this third acquire holds nothing more: two are held and none
        // remain.
        customer.AcquireFreeDrink();
        Assert.Equal(2, customer.FreeDrinksCount);
        Assert.Equal(0, customer.RemainingHotDrinksBalance);

        customer.ApplyDiscount(1);
        Assert.Equal(1, customer.FreeDrinksCount);
        Assert.Equal(1, customer.DrinksRedeemed);

        customer.ReleaseFreeDrink();
        // After one redeem, only one drink is still held. The second release leaves the count at 0
        // and does not push it below 0.
        customer.ReleaseFreeDrink();
        Assert.Equal(0, customer.FreeDrinksCount);
        Assert.Equal(1, customer.RemainingHotDrinksBalance);
        Assert.Equal("Ann S", customer.ShortName);
    }
}
