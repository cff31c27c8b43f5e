using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace zalroVexPro.Tests
{
    // The Help page's tutorials, from the Turorial, TurorialCatalog and TurorialID tables.
    public class HelpPageTests
    {
        // The Help tab is hidden at start (TopMenuController.Start); its handler is what a click on it calls.
        internal static Session OpenHelpPage()
        {
            // The tab is hidden, so a click cannot reach it. The test sends the handler call
            // straight to the object instead.
            Session session = StartTests.StartProgram();
            StartTests.Run(session, "send \"TopMenuUI(Clone)\" OnClickTutorialButton true", "frames 1");
            return session;
        }

        [Fact]
        public void TheCatalogueLeadsToAPageItsDetailsAndBackAndTheFaqOpensItsPage()
        {
            StringWriter log = new StringWriter();
            EngineHost.LogWriter = log;
            Session session = OpenHelpPage();

            // Catalogue entry 2 opens a sub-catalogue with two buttons and a back button.
            StartTests.Run(session, "click pageHelp/ContentPage/2", "frames 2");
            Assert.Contains("BackIndexBtn", Show(session, "pageHelp"));
            Assert.Equal(2, Count(Show(session, "pageHelp/ContentPage"), "[button]"));

            StartTests.Run(session, "click pageHelp/ContentPage/1");
            string shown = Show(session, "pageHelp/detailPanel");
            Assert.Equal(3, Count(shown, "DetailPageItem(Clone)"));
            Assert.DoesNotContain("previousBtn", shown);

            // The detail pages sit 1000 apart. Two Next clicks reach the third page at -2000,
            // where NextBtn hides and previousBtn shows. Previous brings it back to -1000.
            StartTests.Run(session, "click pageHelp/detailPanel/NextBtn", "wait 1", "click pageHelp/detailPanel/NextBtn", "wait 1");
            shown = Show(session, "pageHelp/detailPanel");
            Assert.Contains("previousBtn", shown);
            Assert.DoesNotContain("NextBtn", shown);
            Assert.Equal(-2000f, SceneText.Find("pageHelp/detailPanel/detailContentPage").transform.localPosition.x, 1);
            StartTests.Run(session, "click pageHelp/detailPanel/previousBtn", "wait 1");
            Assert.Equal(-1000f, SceneText.Find("pageHelp/detailPanel/detailContentPage").transform.localPosition.x, 1);

            StartTests.Run(session, "click pageHelp/detailPanel/Close", "click pageHelp/BackIndexBtn", "frames 2");
            Assert.DoesNotContain("detailPanel", Show(session, "pageHelp"));
            // Going back restores the top catalogue with its four buttons.
            Assert.Equal(4, Count(Show(session, "pageHelp/ContentPage"), "[button]"));

            // Catalogue entry 1 is the FAQ: the host opens the copied page.
            StartTests.Run(session, "click pageHelp/ContentPage/1");
            // The URL is the text after the logged "Application.OpenURL: ". If nothing was logged,
            // index 1 throws.
            string url = log.ToString().Split(new[] { "Application.OpenURL: " }, System.StringSplitOptions.None)[1].Split('\n')[0].Trim();
            Assert.EndsWith("/config/faqhtml/index.html", url);
            Assert.True(File.Exists(url));
            session.Close();
        }

        [Fact]
        public void EscapeSwitchesTheWindowModeAndTheMinimiseButtonGoesToTheHost()
        {
            Session session = StartTests.StartProgram();
            StringWriter log = new StringWriter();
            // The log is attached after the start, so it holds only what the key presses and the
            // click write.
            EngineHost.LogWriter = log;

            // The first Escape leaves full screen and hides MiniBtn. The second Escape restores
            // both.
            StartTests.Run(session, "key Escape", "frames 1");
            Assert.False(Screen.fullScreen);
            Assert.False(SceneText.Find("TopMenuUI/MiniBtn").activeSelf);

            StartTests.Run(session, "key Escape", "frames 1", "click TopMenuUI/MiniBtn");
            Assert.True(Screen.fullScreen);
            Assert.Contains("WindowMod: minimised", log.ToString());
            session.Close();
        }

        // What the player shows at the path, without the echoed command.
        internal static string Show(Session session, string path)
        {
            string shown = StartTests.Run(session, "show " + path);
            // Drops the first line, the echoed command. With no newline, IndexOf gives -1 and the
            // whole text is kept.
            return shown.Substring(shown.IndexOf('\n') + 1);
        }

        internal static int Count(string text, string part)
        {
            // Splitting gives one more piece than there are occurrences, so 0 occurrences yields 1
            // - 1 = 0.
            return text.Split(new[] { part }, System.StringSplitOptions.None).Length - 1;
        }
    }
}
