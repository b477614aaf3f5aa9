using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartTests
{
	[Fact]
	public void TheStartOpensTheTitleScreen()
	{
		EngineLoop.Reset();
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "start-test-" + System.Guid.NewGuid());
		Scene.Build();
		EngineLoop.Run(1f);
		Assert.Equal(new[] { "MenuTitle" }, Object.FindObjectsOfType<InterfaceBase>().Select(s => s.GetType().Name).ToArray());
	}
}
