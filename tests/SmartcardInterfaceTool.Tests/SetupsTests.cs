using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SmartcardInterfaceTool.ImageProvider;
using SmartcardInterfaceTool.Repository;
using Xunit;

namespace SmartcardInterfaceTool.Tests
{
    /// <summary>
    /// Runs in a fresh temporary working directory, where the repository keeps its .smt files.
    /// </summary>
    public class SetupsTests : IClassFixture<CardPortalFixture>, IDisposable
    {
        private CardPortalFixture _portal;
        /// <summary>
        /// Field initializers run before the constructor body, so the old directory is captured
        /// before it is changed.
        /// </summary>
        private string _previousDirectory = Directory.GetCurrentDirectory();
        private string _directory = Directory.CreateTempSubdirectory().FullName;

        public SetupsTests(CardPortalFixture portal)
        {
            _portal = portal;
            Directory.SetCurrentDirectory(_directory);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_previousDirectory);
            Directory.Delete(_directory, true);
        }

        private LocalRepository Open(string accountID, string accountName)
        {
            var repository = new LocalRepository(new CardImageProvider(_portal.Address));
            repository.SetAccount(accountID);
            repository.SetAccountName(accountName);
            // Fetches the account's tags and waits for them, because the filter finds nothing
            // until tags are fetched. The callback ignores them.
            repository.GetImageTagsAsync(tags => { }).Wait();
            return repository;
        }

        private static string[] Download(LocalRepository repository, params string[] ids)
        {
            IEnumerable<CardImageTag> held = null;
            // Each tag carries only its ID.
            CardImageTag[] tags = ids.Select(id => new CardImageTag { CardImageID = id }).ToArray();
            repository.DownloadImages(tags, images => held = images).Wait();
            // Returns the IDs from the images the repository reports after the download. The
            // second download test shows these include images held from earlier calls.
            return held.Select(i => i.CardImageID).ToArray();
        }

        private static string[] Ids(IEnumerable<CardImageTag> tags)
        {
            return tags.Select(t => t.CardImageID).OrderBy(id => id).ToArray();
        }

        [Fact]
        public void FilterKeepsTagsByMakeLaundryTypeAndCreator()
        {
            var repository = new LocalRepository(new CardImageProvider(_portal.Address));
            // With no account set and no tags fetched, even a filter that matches everything
            // returns nothing.
            Assert.Empty(repository.FilterImageTags(new CardImageTag.Filter("All", "All", "")));

            repository = Open("10", "Main Street");
            // Account 10 holds S1 (LG, Vended, alice), S2 (LG, OPL, admin) and S3 (Maytag, Vended,
            // alice). Each filter keeps the rows that match its fields other than "All" or empty.
            Assert.Equal(new[] { "S1", "S2", "S3" }, Ids(repository.FilterImageTags(new CardImageTag.Filter("All", "All", ""))));
            Assert.Equal(new[] { "S1", "S2" }, Ids(repository.FilterImageTags(new CardImageTag.Filter("LG", "All", ""))));
            Assert.Equal(new[] { "S1", "S3" }, Ids(repository.FilterImageTags(new CardImageTag.Filter("All", "Vended", ""))));
            Assert.Equal(new[] { "S2" }, Ids(repository.FilterImageTags(new CardImageTag.Filter("All", "All", "admin"))));
        }

        [Fact]
        public void DownloadedImagesAreSavedOnceAndLoadedBackWithTheAccountName()
        {
            LocalRepository repository = Open("10", "Main Street");
            Assert.Equal(new[] { "S1", "S2" }, Download(repository, "S1", "S2"));
            // S2 is asked for twice but held once, and S1 from the first call stays, giving S1,
            // S2, S3.
            Assert.Equal(new[] { "S1", "S2", "S3" }, Download(repository, "S2", "S3"));
            Assert.True(File.Exists("10.smt"));

            // Opening with a null name means the expected "Main Street" can only come from the
            // saved file.
            IEnumerable<CardImageTag> loaded = Open("10", null).LoadImages();
            Assert.Equal(new[] { "S1", "S2", "S3" }, Ids(loaded));
            Assert.All(loaded, image => Assert.Equal("Main Street", image.AccountName));
        }

        [Fact]
        public void OfflineLoadReturnsTheImagesOfEveryAccountFile()
        {
            Download(Open("10", "Main Street"), "S1");
            Download(Open("20", "Pier"), "S4", "S5");

            var repository = new LocalRepository(new CardImageProvider(_portal.Address));
            // With no account set, the images of both accounts' files are loaded, 10 and 20
            // together.
            IEnumerable<CardImageTag> offline = repository.LoadOfflineImages();
            // The lookup by ID alone finds S4 in account 20's data, along with that account's
            // name.
            CardImage image = repository.GetLocalImage(new CardImageTag { CardImageID = "S4" });

            Assert.Equal(new[] { "S1", "S4", "S5" }, Ids(offline));
            Assert.Equal("Pier", image.AccountName);
            Assert.NotNull(image.Base64EncodedData);
        }
    }
}
