/*
 * Checks that the scene's GerstnerDisplace water component switches the global shader keywords.
 * WATER_VERTEX_DISPLACEMENT_ON is set and _OFF cleared while the component is enabled, the reverse
 * holds after disabling it, and both return on re-enabling.
 */
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

public class DisplaceTests : SceneTest
{
    [Fact]
    public void WaterDisplacementKeywordFollowsTheComponent()
    {
        GerstnerDisplace water = (GerstnerDisplace)Object.FindObjectOfType(typeof(GerstnerDisplace));
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));

        // The keywords are global, so they are read with Shader.IsKeywordEnabled rather than from
        // a material.
        water.enabled = false;
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));

        water.enabled = true;
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
    }
}
