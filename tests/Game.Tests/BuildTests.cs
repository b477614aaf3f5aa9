using Xunit;
// The engine stand-in's scene is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BuildTests
{
	// First-commit code that needs no engine behaviour: the rectangle helper of the game's maths.
	[Fact]
	public void RectMoveShiftsPositionAndKeepsSize()
	{
		UnityEngine.Rect moved = MEMaths.RectMove(new UnityEngine.Rect(1, 2, 10, 20), new UnityEngine.Vector2(3, 4));
		Assert.Equal(4f, moved.x);
		Assert.Equal(6f, moved.y);
		Assert.Equal(10f, moved.width);
	}
}
