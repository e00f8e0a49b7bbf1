using UnityEngine;
using Xunit;

public class Smoke {
	[Fact]
	public void PlayThenStairsReachFloorOne() {
		Kami k = Game.Playing();
		Assert.False(k.Paused);
		Game.Hold("RightArrow", 60);
		Game.Frames(30);
		Assert.Equal(1, k.Floor);
		Game.NoExceptions();
	}
}
