/*
 * Keeps two in-memory lists for the current account: tags fetched from the web and full images
 * downloaded and saved to disk. GetImageTagsAsync fills the web list that FilterImageTags reads;
 * DownloadImages merges fetched images into the local list and writes it to {accountID}.smt in the
 * working directory, which LoadImages and LoadOfflineImages read back. SetAccount must come first,
 * since it sets both the file name and the provider's account. Fetch results go to callbacks
 * rather than being returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Linq;
using SmartcardInterfaceTool.ImageProvider;

namespace SmartcardInterfaceTool.Repository
{
    public class LocalRepository : IRepository
    {
        public LocalRepository(ICardImageProvider cardImageProvider)
        {
            _cardImageProvider = cardImageProvider;
        }

        public void SetAccount(string accountID)
        {
            _accountID = accountID;
            _cardImageProvider.SetAccount(accountID);
        }

        public void SetAccountName(string accountName)
        {
            _accountName = accountName;
        }

        public async Task GetSupportedMachineMakesAsync(Action<IEnumerable<string>> callback)
        {
            IEnumerable<string> machineMakes = await _cardImageProvider.GetSupportedMachineMakesAsync();
            if (machineMakes != null)
                callback(machineMakes);
        }

        public async Task GetImageTagsAsync(Action<IEnumerable<CardImageTag>> callback)
        {
            _webImageList = await _cardImageProvider.GetImageTagsAsync();
            // The callback gets the provider's result as is, null included, and the same value is
            // kept for FilterImageTags.
            callback(_webImageList);
        }

        public IEnumerable<CardImageTag> FilterImageTags(CardImageTag.Filter filter)
        {
            if (_webImageList != null)
            {
                // "All" matches any make or laundry type and an empty CreateUser matches any user;
                // for example Filter("All", "Wash", "") keeps every tag whose LaundryType is Wash.
                // ToList takes a snapshot, so a later refresh does not change the returned list.
                return
                    (from t in _webImageList
                    where t.MachineMake == filter.MachineMake || filter.MachineMake == "All"
                    where t.LaundryType == filter.LaundryType || filter.LaundryType == "All"
                    where t.CreateUser == filter.CreateUser || filter.CreateUser == ""
                    select t
                    ).ToList<CardImageTag>();
            }

            // Before any tag fetch, after a fetch that gave null, or after ClearLists, an empty
            // list is returned.
            return new List<CardImageTag>();
        }

        public async Task DownloadImages(CardImageTag[] selectedImageTags, Action<IEnumerable<CardImageTag>> callback)
        {
            string[] ids = (from t in selectedImageTags select t.CardImageID).ToArray<string>();
            IEnumerable<CardImage> images = await _cardImageProvider.DownloadImagesAsync(ids);

            if (images != null)
            {
                // Distinct compares by CardImageID only, so re-downloading an image already in the
                // list leaves one entry for that ID.
                if (_localImageList == null)
                    _localImageList = images.ToList<CardImage>();
                else
                    _localImageList = _localImageList.Concat(images).Distinct().ToList<CardImage>();

                // Select is lazy, so ToList is what makes the AccountName assignments run; when
                // the provider returns a list, as CardImageProvider does, these are the same
                // objects held in the local list, so the name is saved below.
                images.Select(c => { c.AccountName = _accountName; return c; }).ToList<CardImage>();

                string json = JsonConvert.SerializeObject(_localImageList);
                // The relative file name resolves against the current working directory, the same
                // tree that LoadOfflineImages searches.
                System.IO.File.WriteAllText($"{_accountID}{SmtFileExtension}", json);

                // The callback gets the whole merged list, not just the new images; when the
                // provider returns null, neither the file nor the callback is touched.
                callback(_localImageList);
            }
        }

        public IEnumerable<CardImageTag> LoadImages()
        {
            try
            {
                // Any read or parse failure, such as a missing file, is swallowed and the previous
                // list is returned unchanged; with no account set nothing is read.
                if (_accountID != null)
                {
                    string json = File.ReadAllText($"{_accountID}{SmtFileExtension}");
                    _localImageList = JsonConvert.DeserializeObject<List<CardImage>>(json);
                }
            }
            catch
            {
            }

            return _localImageList;
        }

        /// <summary>
        /// Replaces the local list with the images of every readable .smt file under the working
        /// directory, keeping one copy of each image ID.
        /// </summary>
        public IEnumerable<CardImageTag> LoadOfflineImages()
        {
            DirectoryInfo workingDirectory = new DirectoryInfo(Directory.GetCurrentDirectory());
            var files = workingDirectory.GetFiles($"*{SmtFileExtension}", SearchOption.AllDirectories);
            _localImageList = new List<CardImage>();
            foreach (var file in files)
            {
                try
                {
                    string json = File.ReadAllText(file.FullName);
                    // A file that cannot be read or parsed, or whose JSON is null so that Concat
                    // throws, is skipped and the images merged so far are kept.
                    _localImageList = _localImageList.Concat(JsonConvert.DeserializeObject<List<CardImage>>(json)).Distinct().ToList<CardImage>();
                }
                catch
                {
                }
            }

            return _localImageList;
        }

        public void ClearLists()
        {
            _webImageList = null;
            _localImageList = null;
        }

        public CardImage GetLocalImage(CardImageTag tag)
        {
            // SingleOrDefault gives null when no image has the tag's ID and throws
            // InvalidOperationException when more than one does; a null list, before loading or
            // after ClearLists, makes Where throw ArgumentNullException.
            return _localImageList.Where<CardImage>(i => i.CardImageID == tag.CardImageID).SingleOrDefault<CardImage>();
        }

        private string _accountID;
        private string _accountName;
        private const string SmtFileExtension = ".smt";
        private ICardImageProvider _cardImageProvider;
        /// <summary>
        /// Set by GetImageTagsAsync and read by FilterImageTags.
        /// </summary>
        private IEnumerable<CardImageTag> _webImageList;
        /// <summary>
        /// Images held locally; DownloadImages and LoadOfflineImages keep one per ID when merging.
        /// </summary>
        private List<CardImage> _localImageList;
    }
}
