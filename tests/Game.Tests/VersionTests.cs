/*
 * Checks that the Version component writes the build's version string into its TextMeshPro label
 * on the first frame, and not when it is added.
 */
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class VersionTests : EngineFixture
    {
        [Fact]
        public void TheVersionLabelShowsTheBuildsVersionOnceStarted()
        {
            var label = new GameObject("version", typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            var version = label.gameObject.AddComponent<Version>();
            // The label field is private, so it is assigned by reflection before the first frame
            // runs.
            typeof(Version).GetField("proUGUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(version, label);
            Assert.NotEqual("ver1.0.8b", label.text);

            Engine.Step();

            Assert.Equal("ver1.0.8b", label.text);
        }
    }
}
