/*
 * End-to-end tests for unlocking paid translations and for the information, Downloads, Settings
 * and marked pages. Purchases are decided by calling the Android activity's result handler through
 * reflection as a scripted step. The marked page is reached by navigating and publishing on
 * Prism's event aggregator from inside an action, because these pages are checked through the live
 * Xamarin.Forms page tree rather than printed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bible.Events;
using Bible.Model;
using Prism;
using Prism.Events;
using Xamarin.Forms;
using Xunit;
using static Bible.Tests.Device;

namespace Bible.Tests
{
    public class UnlockAndInformationTests
    {
        /// <summary>
        /// The five locked translations as the Unlock features page prints them.
        /// </summary>
        const string Locked = "1. Amplified Version Buy\n2. New King James Version Buy\n3. New Iinternational Version Buy\n4. New American King James Version Buy\n5. English Standard Version Buy";

        /// <summary>
        /// Reads the Amplified row, Path "amp", from the current run's database; Single fails
        /// unless there is exactly one.
        /// </summary>
        static Files Amplified() => Database().GetJsonFiles().Result.Single(f => f.Path == "amp");

        [Fact]
        public void FeaturesOfferOnlyTheLockedTranslations()
        {
            Assert.Equal("Unlock features\n" + Locked, Last(Run("tap 3")));
        }

        [Fact]
        public void UnpaidPurchaseLeavesTheTranslationLocked()
        {
            // With no payment result the purchase fails, the translations show, and back returns
            // to the features page.
            var output = Run("tap 3", "tap 1", "back");
            Assert.Contains("? Purchase: Amplified Version was not bought. [Ok]\nTranslations\n[Load selected]", output);
            Assert.Contains("4. Amplified Version (off) (disabled) <Buy>", output);
            Assert.Equal("Unlock features\n" + Locked, Last(output));
            Assert.False(Amplified().IsEnabled);
        }

        [Fact]
        public void PurchaseThatGoesThroughUnlocksForGood()
        {
            var home = NewHome();
            // Calls the activity's non-public OnActivityResult with request code 0 and Result.Ok,
            // which the app takes as a completed payment.
            Action paid = () => typeof(Bible.Droid.MainActivity).GetMethod("OnActivityResult", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new Bible.Droid.MainActivity(), new object[] { 0, Android.App.Result.Ok, null });
            // The paid step runs after the features page shows and before "tap 1" is read.
            var output = RunAt(home, "tap 3", paid, "tap 1", "toggle 4");
            Assert.Contains("? Purchase: Amplified Version is unlocked. [Ok]\nTranslations\n[Load selected]", output);
            Assert.Contains("4. Amplified Version (on) <Unlocked>", Last(output));
            Assert.True(Amplified().IsEnabled);
            Assert.Equal("Unlock features\n" + string.Join("\n", Locked.Split('\n').Skip(1).Select((l, i) => $"{i + 1}{l.Substring(1)}")), Last(RunAt(home, "tap 3")));
        }

        [Fact]
        public void InformationPagesOpenWithTheirTitles()
        {
            // About is "tap 4" on the start menu and Contact "tap 5".
            var output = Run("tap 4", "back", "tap 5");
            Assert.Contains("About us\nRead up to eight Bible translations side by side.", output);
            Assert.EndsWith("Contact us\nSend us your questions and suggestions.", Last(output));
            // From the master menu, Downloads is "tap 6" and Settings "tap 7". screens[^3] is
            // Downloads, since ^2 is the menu opened again.
            var screens = Run(Chapter(1).Concat(new[] { "menu", "tap 6", "menu", "tap 7" }).ToArray()).TrimEnd().Split("\n\n");
            Assert.EndsWith("Downloads\nTranslations you unlock are listed on the Bible page.", screens[^3]);
            Assert.EndsWith("Settings\nThe verse layout is chosen under Display settings.", screens[^1]);
        }

        [Fact]
        public void MarkedPageShowsThePublishedMark()
        {
            Action mark = () =>
            {
                var app = (PrismApplication)Application.Current;
                // Opens the marked page, then publishes one Mark on UpdateMarkedPage; the page's
                // labels must show its book, chapter and verse.
                app.NavigationService.NavigateAsync("MarkPage");
                ((IEventAggregator)app.Container.Resolve(typeof(IEventAggregator))).GetEvent<UpdateMarkedPage>()
                    .Publish(new List<Mark> { new Mark { BookName = "John", ChapterNumber = 1, VerseNumber = 3 } });
                var labels = ((StackLayout)((ContentPage)((NavigationPage)app.MainPage).CurrentPage).Content).Children.Cast<Label>();
                Assert.Equal(new[] { "John", "Chapter 1", "Verse 3" }, labels.Select(l => l.Text));
            };
            // The assertions run inside the action because they need the app's live pages.
            Run(mark);
        }
    }
}
