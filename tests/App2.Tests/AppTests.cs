/*
 * Runs the app's screens through a scripted device and checks its text rendering of the top
 * screen, reading each screen the way a user would reach it. Each test builds a new device over
 * its own temporary storage folder, then drives taps, rows, menu items, drawer picks and Back
 * presses. It asserts on the text from Screen, on the Stack of open screens, and on the
 * interstitial ad the device holds. OpenViewer and Saved are shared helpers: one reaches an image
 * viewer, and the other turns the single saved file into the content address the app is expected
 * to share.
 */
using System.IO;
using Android;
using Xamarin.Facebook.Ads;
using Xunit;

namespace App2.Tests
{
    // Each test starts the app on the stand-in device and acts as a user would.
    public class AppTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own empty
        /// folder.
        /// </summary>
        readonly string storage = Directory.CreateTempSubdirectory().FullName;
        readonly Device device;

        public AppTests()
        {
            // Set before the device is built, so the app already finds this folder when it
            // launches.
            System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", storage);
            device = new Device(typeof(MainActivity).Assembly);
        }

        /// <summary>
        /// Opening a row shows the interstitial over the viewer, and Close dismisses it. The caller
        /// is left on the viewer with its banner showing.
        /// </summary>
        void OpenViewer(string card, int row)
        {
            device.Tap(card);
            device.Row(row);
            device.Close();
        }

        /// <summary>
        /// Single fails unless exactly one file was saved. For a saved file named 42.jpg, the
        /// result is the media address ending in /42.
        /// </summary>
        string Saved() => "content://media/external/images/media/"
            + Path.GetFileNameWithoutExtension(Assert.Single(Directory.GetFiles(Path.Combine(storage, "DCIM", "Camera"))));

        [Fact]
        public void LaunchShowsHomeAndAsksForStorage()
        {
            var screen = device.Screen();
            // Launch lands on ThirdActivity with its drawer closed.
            Assert.StartsWith("== ThirdActivity\nDrawerLayout drawer_layout: closed\n  Toolbar toolbar: [Open navigation drawer] Wallpapers | Rate", screen);
            for (int card = 2; card <= 7; card++)
                Assert.Contains("CardView card" + card, screen);
            Assert.Contains("Banner ad 50 dp: loaded", screen);
            // This launch request is number 1, so a later request while sharing shows as number 2.
            Assert.Contains("Permission request 1: android.permission.WRITE_EXTERNAL_STORAGE", screen);
        }

        /// <summary>
        /// Each gallery holds three rows, and row r shows the card's image r+1 labelled Image#r.
        /// For example, card4 row 0 is flower1 with label Image#0.
        /// </summary>
        [Theory]
        [InlineData("card2", "mountain")]
        [InlineData("card3", "water")]
        [InlineData("card4", "flower")]
        [InlineData("card5", "road")]
        [InlineData("card6", "scenery")]
        [InlineData("card7", "sky")]
        public void CardOpensItsGalleryAndARowOpensThatImage(string card, string image)
        {
            device.Tap(card);
            var screen = device.Screen();
            Assert.StartsWith("== SecondActivity", screen);
            Assert.Contains("RecyclerView recyclerView: 3 items, 3 columns", screen);
            for (int row = 0; row < 3; row++)
                Assert.Contains($"Row {row}\n      ImageView image2: {image}{row + 1}\n      TextView recyclerView_liste: Image#{row}", screen);
            Assert.Contains("Banner ad 50 dp: loaded", screen);
            // The label stays Image#2, while the image is the third one, {image}3.
            device.Row(2);
            Assert.Contains($"TextView labelval: Image#2\n  PhotoView imageView1: {image}3", device.Screen());
        }

        [Fact]
        public void ForwardAndBackMoveOneImageAndStopAtTheEnds()
        {
            // On the first image, Back leaves both the index and the Image#0 label unchanged.
            OpenViewer("card4", 0);
            device.Menu("Back");
            Assert.Contains("labelval: Image#0\n  PhotoView imageView1: flower1", device.Screen());
            device.Menu("Forward");
            // After Forward the label shows only the index, without the Image# prefix.
            Assert.Contains("labelval: 1\n  PhotoView imageView1: flower2", device.Screen());
            device.Menu("Forward");
            // The second Forward is at the last image and changes nothing.
            device.Menu("Forward");
            Assert.Contains("labelval: 2\n  PhotoView imageView1: flower3", device.Screen());
            device.Menu("Back");
            Assert.Contains("labelval: 1\n  PhotoView imageView1: flower2", device.Screen());
        }

        [Fact]
        public void ShareSavesTheImageAndOffersItsStream()
        {
            // Grants the storage permission before the viewer asks for it.
            device.Allow();
            OpenViewer("card2", 1);
            device.Menu("Share");
            Assert.Contains($"Chooser \"Share Image using\": android.intent.action.SEND image/* android.intent.extra.STREAM={Saved()}", device.Screen());
        }

        [Fact]
        public void SetSavesTheImageAndOffersItAsWallpaper()
        {
            device.Allow();
            OpenViewer("card7", 2);
            device.Menu("Set");
            Assert.Contains($"Chooser \"Set as:\": android.intent.action.ATTACH_DATA image/jpeg {Saved()} android.intent.category.DEFAULT mimeType=image/jpeg", device.Screen());
        }

        [Fact]
        public void WithoutPermissionShareOnlyAsksForIt()
        {
            // Without Allow, Share only raises a second permission request; nothing is saved and
            // no chooser appears.
            OpenViewer("card2", 0);
            device.Menu("Share");
            Assert.Contains("Permission request 2: android.permission.WRITE_EXTERNAL_STORAGE", device.Screen());
            Assert.DoesNotContain("Chooser", device.Screen());
            Assert.Empty(Directory.GetFiles(Path.Combine(storage, "DCIM", "Camera")));
        }

        [Fact]
        public void DrawerPickOpensThatGalleryAndCloses()
        {
            OpenViewer("card2", 0);
            device.Drawer("Roads");
            Assert.Contains("Row 0\n      ImageView image2: road1", device.Screen());
            // The drawer pick opens a new gallery on top. Stack[2] is the viewer underneath it,
            // and its drawer is closed again.
            Assert.Contains("drawer_layout: closed", device.Draw(device.Stack[2]));
        }

        [Fact]
        public void DrawerPrivacyPolicyOpensOnlyThePage()
        {
            device.Tap("card4");
            device.Drawer("Privacy Policy");
            var screen = device.Screen();
            Assert.Contains("image2: flower1", screen);
            Assert.Contains("Browser: https://apps.example/privacy-policy", screen);
            // The policy page opens without adding a screen, so only home and the gallery stay on
            // the stack.
            Assert.Equal(2, device.Stack.Count);
        }

        [Fact]
        public void DrawerExitClosesTheApp()
        {
            device.Tap("card4");
            device.Drawer("Exit");
            Assert.Empty(device.Stack);
        }

        [Fact]
        public void RateOpensTheWebStoreSearch()
        {
            device.Menu("Rate");
            // Rate gives the same address from the home screen and from the viewer.
            Assert.Contains("Browser: http://play.google.com/store/search?q=pub:Sample+Studio", device.Screen());
            OpenViewer("card2", 0);
            device.Menu("Rate");
            Assert.Contains("Browser: http://play.google.com/store/search?q=pub:Sample+Studio", device.Screen());
        }

        [Fact]
        public void BackClosesAnOpenDrawerFirstThenLeavesTheScreen()
        {
            OpenViewer("card2", 0);
            var home = device.Stack[0];
            var gallery = device.Stack[1];
            // Each tuple names the screen being left, the text expected on the next screen's first
            // line, and the stack size after leaving.
            foreach (var (screen, next, count) in new[] { ("MainActivity", "SecondActivity", 2), ("SecondActivity", "ThirdActivity", 1), ("ThirdActivity", "(the app is closed)", 0) })
            {
                // Opens the drawer, so the first Back only closes it and the second Back leaves
                // the screen.
                device.Drawer(null);
                device.Back();
                Assert.StartsWith($"== {screen}\nDrawerLayout drawer_layout: closed", device.Screen());
                device.Back();
                Assert.Contains(next, device.Screen().Split('\n')[0]);
                Assert.Equal(count, device.Stack.Count);
            }
            // Screens that were left are drawn without rows, with their banners destroyed.
            Assert.DoesNotContain("Row", device.Draw(gallery));
            Assert.Contains("Banner ad 50 dp: destroyed", device.Draw(gallery));
            Assert.Contains("Banner ad 50 dp: destroyed", device.Draw(home));
        }

        [Fact]
        public void ViewerShowsTheInterstitialThenItsBanner()
        {
            device.Tap("card2");
            device.Row(0);
            Assert.Contains("Interstitial ad", device.Screen());
            Assert.DoesNotContain("Banner ad", device.Screen());
            // Keeps the ad so that its load can be finished by hand after the viewer closes.
            var ad = device.Interstitial;
            device.Close();
            Assert.Contains("Banner ad 50 dp: loaded", device.Screen());
            Assert.Null(device.Interstitial);
            // A load that completes after the viewer is gone shows nothing on it.
            device.Back();
            ad.LoadAd();
            Assert.Null(device.Interstitial);
        }

        [Fact]
        public void EveryEighthMenuTapShowsTheInterstitialAgain()
        {
            OpenViewer("card2", 0);
            // Seven menu taps after the first showing do not bring the ad back; the eighth does.
            for (int tap = 1; tap < 8; tap++)
                device.Menu("Back");
            Assert.Null(device.Interstitial);
            device.Menu("Back");
            Assert.NotNull(device.Interstitial);
        }

        [Fact]
        public void OnlyError2009LoadsTheInterstitialAgain()
        {
            OpenViewer("card2", 0);
            // Top is the viewer, and OnError is called on it directly with chosen error codes.
            var viewer = (MainActivity)device.Top;
            // Code 1001 leaves the interstitial unloaded; only 2009 loads it again.
            viewer.OnError(null, new AdError(1001));
            Assert.Null(device.Interstitial);
            viewer.OnError(null, new AdError(2009));
            Assert.NotNull(device.Interstitial);
        }
    }
}
