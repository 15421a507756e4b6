/*
 * Checks that ItemsModel.Init restores found flags from the saved item files, and that a file
 * holding anything other than an item list brings back the default list with nothing found.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class ItemsModelTests
{
    [Fact]
    public void FoundItemsComeBackFromTheirFilesAndBadFilesGiveTheDefaults()
    {
        var model = ItemsModel.Instance;
        model.InitNewGame();
        var since = DateTime.UtcNow;
        model.GetItemByName("TV", ItemType.Vintage).Found = true;
        model.Save();
        // Save is deferred, so the test waits for a write newer than since before reloading.
        Saved.WaitForItems(since);
        model.Init();
        Assert.True(model.GetItemByName("TV", ItemType.Vintage).Found);
        Assert.Equal(1, model.GetFoundItemsNumber(ItemType.Vintage));

        File.WriteAllText(Saved.File("vintage_items.dat"), "not an item list");
        model.Init();
        Assert.Equal(0, model.GetFoundItemsNumber(ItemType.Vintage));
        Assert.Equal(5, model.GetTotalItems(ItemType.Tech));

        model.GetItemByName("Robot", ItemType.Tech).Found = true;
        using (var file = File.Create(Saved.File("tech_items.dat")))
        {
            // A string array is readable data of the wrong type; Init must still drop it and
            // rebuild the defaults, with Robot second and not found.
            new BinaryFormatter().Serialize(file, new[] { "Robot" });
        }
        model.Init();
        Assert.Equal(0, model.GetFoundItemsNumber(ItemType.Tech));
        Assert.Equal("Robot", model.GetItemList(ItemType.Tech)[1].Name);
    }
}
