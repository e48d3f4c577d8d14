using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewGameSpawnsThePlayerWithTheAnswers()
	{
		using (World w = World.NewGame("Bob", 0, 1, 2))
		{
			Assert.Equal("Sorcerer_SalleBossWLB", Application.loadedLevelName);
			Stats stats = w.Of<Stats>();
			Assert.Equal("Bob", stats.profileName);
			Assert.Equal(8, stats.force.bBase);
			Switches sw = w.Of<Switches>();
			Assert.True(sw.HasSwitch("QS_Sword"));
			Assert.True(sw.HasSwitch("QS_Gold"));
		}
	}
}
