using UnityEngine;
using Xunit;

public class StartUpTests
{
	[Fact]
	public void StartUpRunsOneStageASecondAndEndsOnTheGroupScreen()
	{
		Sim.Vienna(1.5f);
		var center = Sim.Get<GUIText>("uiCenter");
		Assert.Equal("Initialisation des consignes: OK\n", center.text);
		Assert.Equal(21, cgDacota3D.screenMode);
		Engine.Run(5.2f);
		Assert.Equal("Initialisation des consignes: OK\nInitialisation des scenarios : OK\nInitialisation vehicule du jouer : OK\n"
			+ "Creation des objets dynamiques : OK\nInitialisation des communications : \nPort TCP/IP : Fail\nPort LPT : none\n"
			+ "Creation des objets statiques : OK\n", center.text);
		Assert.Equal(0, cgDacota3D.dacotaMode);
		Engine.Run(0.4f);
		Assert.Equal(1, cgDacota3D.dacotaMode);
		Assert.Equal(22, cgDacota3D.screenMode);
		Assert.False(center.enabled);
		Assert.False(Sim.Get<GUIText>("uiFps").enabled);
	}
}
