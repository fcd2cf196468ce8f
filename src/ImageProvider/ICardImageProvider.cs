/*
 * Declares an asynchronous contract for fetching supported machine makes, image tags, laundry
 * types and card images by ID, with the account chosen through SetAccount.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;

using SmartcardInterfaceTool.SmartCard;

namespace SmartcardInterfaceTool.ImageProvider
{
    public interface ICardImageProvider
    {

        void SetAccount(string accountID);

        //Backend API
        Task<IEnumerable<string>> GetSupportedMachineMakesAsync();
        Task<IEnumerable<CardImageTag>> GetImageTagsAsync();
        /// <summary>
        /// Takes image IDs as a plain array and yields CardImage objects rather than tags.
        /// </summary>
        Task<IEnumerable<CardImage>> DownloadImagesAsync(string[] listofImageIDs);
        Task<IEnumerable<string>> GetLaundryTypesAsync();
       
    }
}
