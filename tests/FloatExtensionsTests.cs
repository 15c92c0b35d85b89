/*
 * Checks the NorveRo float helpers: text with rounding, angle wrapping, compass conversion,
 * absolute difference, decimal rounding, and an angle inverse-lerp that gives -1 outside its arc.
 */
using NorveRo;
using Xunit;

public class FloatExtensionsTests
{
	[Fact]
	public void AngleAndNumberHelpers()
	{
		Assert.Equal("2", 2f.ToText());
		Assert.Equal("1.25", 1.2468f.ToText(2));
		Assert.Equal("3", 2.6f.ToText(0));
		// -180 maps to +180, so the range is (-180, 180]; 190 - 360 gives -170.
		Assert.Equal(180f, (-180f).WrapAngle180());
		Assert.Equal(-170f, 190f.WrapAngle180());
		Assert.Equal(350f, (-10f).WrapAngle360());
		Assert.Equal(0f, 720f.WrapAngle360());
		// The compass value is 90 minus the angle, wrapped: 90 - 180 = -90 becomes 270.
		Assert.Equal(90f, 0f.DegreesToCompass());
		Assert.Equal(270f, 180f.DegreesToCompass());
		Assert.Equal(0f, (UnityEngine.Mathf.PI / 2f).RadiansToCompass(), 3);
		Assert.Equal(30f, (-10f).AbsDifference(20f));
		Assert.Equal(1.23f, 1.2345f.RoundToDecimals(2), 5);
	}

	[Fact]
	public void InverseLerpAngleTakesTheShortArcEitherWay()
	{
		// 350..10 wraps through 0.
		Assert.Equal(0.75f, 5f.InverseLerpAngle(350f, 10f), 4);
		Assert.Equal(0.25f, 355f.InverseLerpAngle(350f, 10f), 4);
		// Down from a larger first end: measured from the first end.
		Assert.Equal(1f / 3f, 60f.InverseLerpAngle(90f, 0f), 4);
		Assert.Equal(0.25f, 5f.InverseLerpAngle(10f, 350f), 4);
		Assert.Equal(0.75f, 355f.InverseLerpAngle(10f, 350f), 4);
		// Outside the arc, or equal ends.
		Assert.Equal(-1f, 180f.InverseLerpAngle(350f, 10f));
		Assert.Equal(-1f, 10f.InverseLerpAngle(10f, 10f));
	}
}
