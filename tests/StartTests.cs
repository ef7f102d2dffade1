/*
 * Checks start-up: the loading scene's progress bar must only grow until the main scene takes
 * over, one ZenvirixCMS object must survive a reload, and the loading label must follow the saved
 * language.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadingScreenFollowsTheLoadAndKeepsOneCmsHolder()
        {
            Game.Start(1);
            Assert.Equal("Loading scene", SceneManager.GetActiveScene().name);
            Image bar = Game.Get<Image>("Canvas/ProgressBar");
            float last = 0f;
            // Advances one frame per pass and stops once the scene changes or the bar is gone.
            while (SceneManager.GetActiveScene().name == "Loading scene" && bar != null)
            {
                // Fill may stay equal between frames but must never drop.
                Assert.True(bar.fillAmount >= last);
                last = bar.fillAmount;
                EngineHost.RunFrames(1);
            }
            Assert.True(last > 0f);
            Assert.NotNull(Game.Find("ZenvirixCMS/Materials/MaterialsHolder"));
            Assert.Equal("Main scene", SceneManager.GetActiveScene().name);

            // Loading scene 0 again must not leave a second ZenvirixCMS object.
            EngineHost.LoadScene(0);
            EngineHost.RunFrames(20);
            Assert.Single(EngineHost.AllGameObjects(), g => g.name == "ZenvirixCMS");
            Assert.NotNull(Game.Find("ZenvirixCMS/Materials"));
        }

        [Fact]
        public void LoadingLabelShowsTheSavedLanguage()
        {
            Game.Start(1);
            Assert.Equal("Loading", Game.Get<Text>("Canvas/LoadingText").text);
            Assert.Equal("Regular", Game.Get<Text>("Canvas/LoadingText").font.name);
            Game.Start(1, () => PlayerPrefs.SetString("choosenLanguage", "Germany"));
            Assert.Equal("Wird geladen", Game.Get<Text>("Canvas/LoadingText").text);
            Game.Start(1, () => PlayerPrefs.SetString("choosenLanguage", "SaudiArabia"));
            // The Arabic label must contain a character from the Arabic Presentation Forms-B
            // range, U+FE70 to U+FEFF.
            Assert.Contains(Game.Get<Text>("Canvas/LoadingText").text, c => c >= '\uFE70' && c <= '\uFEFF');
        }
    }
}
