/*
 * Declares a repository contract in which remote fetches return a bare Task and hand their results
 * to a callback, beside synchronous members for filtering tags, loading images, setting account
 * details and clearing lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

using SmartcardInterfaceTool.ImageProvider;
using SmartcardInterfaceTool.SmartCard;

namespace SmartcardInterfaceTool.Repository
{
    interface IRepository
    {

        Task GetSupportedMachineMakesAsync(Action<IEnumerable<string>> callback);
        Task GetImageTagsAsync(Action<IEnumerable<CardImageTag>> callback);
        /// <summary>
        /// Unlike the other fetches, this takes the selected tags as input and passes tags, not
        /// CardImage objects, to its callback.
        /// </summary>
        Task DownloadImages(CardImageTag[] selectedImageTags, Action<IEnumerable<CardImageTag>> callback);

        IEnumerable<CardImageTag> FilterImageTags(CardImageTag.Filter filter);

        IEnumerable<CardImageTag> LoadImages();
        IEnumerable<CardImageTag> LoadOfflineImages();

        void SetAccount(string accountID);
        void SetAccountName(string accountName);
        void ClearLists();

        /// <summary>
        /// Returns a CardImage for a tag synchronously, with no callback.
        /// </summary>
        CardImage GetLocalImage(CardImageTag tag);

    }
}
