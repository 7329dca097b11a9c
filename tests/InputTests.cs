using UnityEngine;
using Xunit;

public class InputTests {
	static MouseInputHandler clickAt(float x) {
		EngineHost.Reset();
		EngineHost.SetScreen(720, 1280);
		MouseInputHandler h = new GameObject("input").AddComponent<MouseInputHandler>();
		EngineHost.RunFrame(GameSession.FrameTime);
		EngineHost.Device.mousePosition = new Vector3(x, 640, 0);
		EngineHost.Device.mouseButtons[0] = true;
		EngineHost.RunFrame(GameSession.FrameTime);
		return h;
	}

	[Fact]
	public void MouseClickOnLeftHalfReportsLeft() {
		MouseInputHandler h = clickAt(100);
		Assert.True(h.leftPressed());
		Assert.False(h.rightPressed());
	}

	[Fact]
	public void MouseClickOnRightHalfReportsRight() {
		MouseInputHandler h = clickAt(620);
		Assert.True(h.rightPressed());
		Assert.False(h.leftPressed());
	}
}
