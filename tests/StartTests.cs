/*
 * A fresh start shows the splash, then after three seconds the main menu with Continue greyed out,
 * as no save exists.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashShowsThenMainMenuWithContinueGreyedOut()
    {
        Assert.Contains("SplashButton", Run("show"));
        var menu = Run("wait 3", "show");
        Assert.Contains("state MAINMENU", menu);
        Assert.Contains("ContinueButton [button, greyed out] sprite ContinueDisabled", menu);
    }
}
