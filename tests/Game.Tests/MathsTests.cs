using UnityEngine;
using Xunit;

public class MathsTests
{
	// The game's plane helpers through the engine's vector maths: the example of MEMaths' own comment,
	// and a zero vector that normalizes to zero (so it stays zero whatever the length asked).
	[Fact]
	public void ProjectPointOnPlaneDropsTheDistanceAlongTheNormal()
	{
		Assert.Equal(new Vector3(2, 0, 5), MEMaths.ProjectPointOnPlane(new Vector3(0, 1, 0), Vector3.zero, new Vector3(2, 3, 5)));
		Assert.Equal(3f, MEMaths.SignedDistancePlanePoint(Vector3.up, Vector3.zero, new Vector3(2, 3, 5)));
		Assert.True(MEMaths.SetVectorLength(Vector3.zero, 5) == Vector3.zero);
	}
}
