/*
 * Fetches card image data from the web service for one account at a time: SetAccount chooses the
 * account, GetImageTagsAsync lists that account's image tags, and DownloadImagesAsync fetches the
 * full images by ID. Every request shares one HttpClient that carries a fixed auth header. The
 * laundry type and machine make lists do not depend on the account. Reads use GetStringAsync, so a
 * non-success status throws rather than returning null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SmartcardInterfaceTool.ImageProvider
{
    public class CardImageProvider : ICardImageProvider
    {
        private const string s_auth_header_key = "X-GI-AUTH";
        private const string _auth_header_val = "<auth-header-value>";

        /// <summary>
        /// Null until SetAccount is called, and GetImageTagsAsync puts it into the path, so
        /// SetAccount must be called before listing tags.
        /// </summary>
        private string _accountID;
        private HttpClient _client;

        public CardImageProvider(string baseAddress)
        {
            _client = new HttpClient();
            _accountID = null;
            _client.BaseAddress = new Uri(baseAddress);
            _client.DefaultRequestHeaders.Add(s_auth_header_key, _auth_header_val);
        }

        public async Task<IEnumerable<string>> GetLaundryTypesAsync()
        {
            string responseBody = await _client.GetStringAsync("/api/laundrytypes");
            if (responseBody != null)
                return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<string>>(responseBody);
            else
                return null;
        }

        public async Task<IEnumerable<CardImageTag>> GetImageTagsAsync()
        {
            string responseBody = await _client.GetStringAsync($"/api/accounts/{_accountID}/setups");
            if (responseBody != null)
                return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<CardImageTag>>(responseBody);
            else
                return null;
        }

        /// <summary>
        /// Fetches one ID at a time in array order and returns the images in that order; an empty
        /// array gives an empty list, and a failing request throws and discards the images already
        /// fetched.
        /// </summary>
        public async Task<IEnumerable<CardImage>> DownloadImagesAsync(string[] listOfImageIDs)
        {
            List<CardImage> results = new List<CardImage>();
            foreach (string id in listOfImageIDs)
            {
                string responseBody = await _client.GetStringAsync($"/api/setups/{id}");
                if (responseBody != null)
                {
                    CardImage image = Newtonsoft.Json.JsonConvert.DeserializeObject<CardImage>(responseBody);
                    results.Add(image);
                }
            }
            return results;
        }

        public async Task<IEnumerable<string>> GetSupportedMachineMakesAsync()
        {
            string responseBody = await _client.GetStringAsync("/api/makes");
            if (responseBody != null)
                return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<string>>(responseBody);
            else
                return null;
        }

        public void SetAccount(string accountID)
        {
            // Only stores the ID; nothing is fetched until the next GetImageTagsAsync.
            _accountID = accountID;
        }
    }
}
