/*
 * These tests check small helpers on their own: the triangle point test and Edge from Tools, and
 * the math, color space and MinAttribute helpers from Colorful. Neither scene nor frame is used.
 */
using Colorful;
using UnityEngine;
using Xunit;

public class HelperTests
{
    [Fact]
    public void PointInsideTriangleAndEdge()
    {
        Vector3 a = new Vector3(0, 0, 0), b = new Vector3(4, 0, 0), c = new Vector3(0, 4, 0), far = new Vector3(8, 0, 0);
        Vector3 inside = new Vector3(1, 1, 0), outside = new Vector3(3, 3, 0), normal = Vector3.Cross(b - a, c - a);
        Assert.True(Tools.IsPointInsideTriangle(ref inside, ref a, ref b, ref c));
        Assert.False(Tools.IsPointInsideTriangle(ref outside, ref a, ref b, ref c));
        Assert.True(Tools.IsPointInsideTriangle(ref inside, ref a, ref b, ref c, ref normal));
        // b is a corner of the triangle (a, b, far); the check expects a point on a corner to
        // count as outside.
        Assert.False(Tools.IsPointInsideTriangle(ref b, ref a, ref b, ref far));
        Assert.Equal(b - a, new Edge(new Point { position = a }, new Point { position = b }).line);
    }

    [Fact]
    public void ColorfulHelpers()
    {
        // Frac keeps the part above the floor: -1.25 has floor -2, so it gives 0.75.
        Assert.Equal(0.75f, CLib.Frac(-1.25f));
        // A difference of 0.25 is within a tolerance of 0.5, while a difference of exactly 0.5 is
        // not.
        Assert.Equal((true, false), (CLib.Approximately(1f, 1.25f, 0.5f), CLib.Approximately(1f, 1.5f, 0.5f)));
        Assert.Equal((Mathf.PI / 2, Mathf.PI * 2), (CLib.PI_2, CLib.PI2));
        Assert.False(CLib.IsLinearColorSpace());
        // The color space is set back to Gamma afterwards, since the first check relies on Gamma
        // being in place before it.
        QualitySettings.activeColorSpace = ColorSpace.Linear;
        Assert.True(CLib.IsLinearColorSpace());
        QualitySettings.activeColorSpace = ColorSpace.Gamma;
        Assert.Equal(3f, new MinAttribute(3f).Min);
    }
}
