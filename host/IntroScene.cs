using UnityEngine;

// The Intro scene: the story pages with their next button, then the prologue level.
public static class IntroScene
{
	public static void Build()
	{
		FrontendScene.Globals();
		FrontendScene.Camera();
		Kit.Add<UnityEngine.EventSystems.EventSystem>(Kit.Obj("EventSystem"));
		GameObject canvas = Kit.Canvas("IntroCanvas");
		IntroManager intro = Kit.Add<IntroManager>(canvas);
		intro.m_StoryText = Kit.Text("StoryText", canvas);
		intro.m_NextButton = Kit.Button("NextButton", canvas, null);
	}
}
