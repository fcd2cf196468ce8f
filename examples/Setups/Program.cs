/*
 * Runs one pass over the setups library for the account and name given as the two arguments. It
 * prints the supported makes and laundry types, fetches the account's setup tags and keeps those
 * of the first make. It then downloads them, reads them back from the local file, looks one up and
 * counts what loads offline. Each async call is waited on before the next step, because later
 * steps read what the callbacks stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartcardInterfaceTool.ImageProvider;
using SmartcardInterfaceTool.Repository;

namespace SmartcardInterfaceTool.Examples.Setups
{
    /// <summary>
    /// Walks the setups library through one account: Setups &lt;accountID&gt; &lt;accountName&gt;.
    /// The account's file is written to the working directory.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var provider = new CardImageProvider(SmartcardInterfaceTool.Program.ServiceAddress);
            var repository = new LocalRepository(provider);
            // Both arguments are read without a check, so fewer than two throws
            // IndexOutOfRangeException before any call is made.
            repository.SetAccount(args[0]);
            repository.SetAccountName(args[1]);

            IEnumerable<string> makes = null;
            // The callback stores the makes, and Wait makes sure they are set before makes.First()
            // is used below.
            repository.GetSupportedMachineMakesAsync(m => makes = m).Wait();
            Console.WriteLine("Machine makes: " + String.Join(", ", makes));
            Console.WriteLine("Laundry types: " + String.Join(", ", provider.GetLaundryTypesAsync().Result));

            repository.GetImageTagsAsync(tags => Console.WriteLine("Account tags: " + String.Join(", ", tags))).Wait();
            // "All" and an empty creator match any value. chosen[0] below assumes that at least
            // one tag of the first make exists.
            CardImageTag[] chosen = repository.FilterImageTags(new CardImageTag.Filter(makes.First(), "All", "")).ToArray();
            Console.WriteLine(makes.First() + " tags: " + String.Join(", ", chosen));

            repository.DownloadImages(chosen, images => Console.WriteLine("Downloaded: " + String.Join(", ", images))).Wait();
            Console.WriteLine("Loaded: " + String.Join(", ", repository.LoadImages().Select(i => i.Name + " (" + i.AccountName + ")")));

            CardImage image = repository.GetLocalImage(chosen[0]);
            Console.WriteLine("Local image: " + image.Name + ", " + image.DataLength + " bytes");
            Console.WriteLine("Offline images: " + repository.LoadOfflineImages().Count());
        }
    }
}
