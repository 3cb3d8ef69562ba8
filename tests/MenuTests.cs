using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void BootShowsTheMainMenuAndTheLicenceRefusalKeepsPlayClosed()
	{
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Shows("SCOUTS") && Shows("CREDITS") && Shows("UNLICENSED"));
		Click("PLAY GAME");
		Assert.False(Shows("CHOOSE PROFILE"));
		Assert.True(Shows("UNLICENSED"));
	}
}
