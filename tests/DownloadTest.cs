using System;
using System.IO;
using Xunit;

// Asset bundles fetched from the asset server: here its stand-in (stubs/AssetServer) serving a copy of its files,
// started by each test and pointed at by the start's setting GAME_ASSET_URI.
public class DownloadTest : IDisposable
{
    private readonly string served = Path.Combine(Path.GetTempPath(), "hunt-assets-" + Guid.NewGuid().ToString("N"));
    private readonly AssetServer server;

    public DownloadTest()
    {
        foreach (string file in Directory.GetFiles(AssetServer.DefaultFolder, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(served, Path.GetRelativePath(AssetServer.DefaultFolder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        server = new AssetServer(served, 0);
        Environment.SetEnvironmentVariable("GAME_ASSET_URI", server.Uri);
    }

    public void Dispose()
    {
        server.Stop();
        Environment.SetEnvironmentVariable("GAME_ASSET_URI", null);
        Directory.Delete(served, true);
    }

    // A file of the server's folder (V001) or of the game's downloads (version 0001).
    private string Served(string name)
    {
        return Path.Combine(served, "HuntingSafari", "V001", name);
    }

    private static string Saved(GameRun game, string name)
    {
        return Path.Combine(game.DataPath, "HuntingSafari", "0001", name);
    }

    private static int SavedCount(GameRun game, string folder)
    {
        return Directory.Exists(Saved(game, folder)) ? Directory.GetFiles(Saved(game, folder)).Length : 0;
    }

    [Fact]
    public void TheStoreDownloadsTheG26ModelShowsItAndKeepsItForTheNextStart()
    {
        GameRun game = new GameRun();
        string screen = game.Do("wait 2", "click main_menu_store_button_bk", "click special_button_bk", "screen");
        Assert.Contains("label weapon_name: G26 Double Barrel", screen);
        Assert.Matches("label download_size: [1-9][0-9.]*KB / 1024.0KB", screen);
        Assert.DoesNotContain("weapon_store_buy_one_button_bk", screen);
        screen = game.Do("wait 2", "screen");
        Assert.DoesNotContain("download_size", screen);
        Assert.Contains("button weapon_store_buy_one_button_bk", screen);
        Assert.True(File.Exists(Saved(game, "Weapons/weapon_g26.assetbundle")));

        server.Stop();
        game = new GameRun(game.DataPath);
        screen = game.Do("wait 2", "click main_menu_store_button_bk", "click special_button_bk", "screen");
        Assert.DoesNotContain("download_size", screen);
        Assert.Contains("button weapon_store_buy_one_button_bk", screen);
    }

    [Fact]
    public void TheMissionSelectDownloadsARegionPackWithProgressAndCancel()
    {
        GameRun game = GameRun.Returning();
        string screen = game.Do("wait 2", "click main_menu_play_button_bk", "click mainmission_change_region_right_button", "screen");
        Assert.Contains("label mission_title_label: Savanna", screen);
        Assert.Contains("label download_button_label: DOWNLOAD", screen);
        screen = game.Do("click download_button_bk", "screen");
        Assert.Contains("label download_button_label: CANCEL", screen);
        Assert.Matches("label download_info_label: 0\\.[1-9]MB / 3.0MB", screen);
        screen = game.Do("click download_button_bk", "screen");
        Assert.Contains("label download_button_label: DOWNLOAD", screen);
        Assert.Equal(0, SavedCount(game, "Savanna"));

        screen = game.Do("click download_button_bk", "wait 5", "screen");
        Assert.Contains("sprite Container_download: downloaded", screen);
        Assert.DoesNotContain("download_button_bk", screen);
        Assert.True(File.Exists(Saved(game, "Savanna/lion.assetbundle")) && File.Exists(Saved(game, "Savanna/scene_savanna.assetbundle")));
        Assert.Equal(2, SavedCount(game, "Savanna"));

        server.Stop();
        game = new GameRun(game.DataPath);
        screen = game.Do("wait 2", "click main_menu_play_button_bk", "click mainmission_change_region_right_button", "screen");
        Assert.Contains("sprite Container_download: downloaded", screen);
        Assert.DoesNotContain("download_button_bk", screen);
    }

    [Fact]
    public void TheMainMenuFetchesTheMissingModelOfTheEquippedWeapon()
    {
        File.Move(Served("Weapons/weapon_g26.assetbundle"), Served("weapon_g26.moved"));
        GameRun game = GameRun.Returning("s\tg26\t1", "s\tcurrent_use_weapon_\tg26");
        string screen = game.Do("wait 3", "screen");
        Assert.Contains("dialog UINecessaryDataDownload", screen);
        Assert.Contains("label yes_or_no_title_label: DOWNLOAD FAILED", screen);
        Assert.False(File.Exists(Saved(game, "Weapons/weapon_g26.assetbundle")));

        File.Move(Served("weapon_g26.moved"), Served("Weapons/weapon_g26.assetbundle"));
        screen = game.Do("click yes_or_no_yes_button", "screen");
        Assert.Contains("dialog UINecessaryDataDownload", screen);
        Assert.Matches("label necessary_size_label: [1-9][0-9.]*KB / 1024.0KB", screen);
        screen = game.Do("wait 2", "screen");
        Assert.DoesNotContain("dialog", screen);
        Assert.True(File.Exists(Saved(game, "Weapons/weapon_g26.assetbundle")));
    }

    [Fact]
    public void AStoppedServerABadMd5OrABrokenPackShowTheFailureDialogAndKeepNothingOfIt()
    {
        File.AppendAllText(Served("Savanna/lion.assetbundle"), "# changed on the server\n");
        File.WriteAllText(Served("Savanna/scene_savanna.assetbundle_zip"), "not LZMA");
        GameRun game = GameRun.Returning();
        string screen = game.Do("wait 2", "click main_menu_play_button_bk", "click mainmission_change_region_right_button", "click download_button_bk", "wait 5", "screen");
        Assert.Contains("dialog YesOrNoDialog", screen);
        Assert.Contains("label yes_or_no_title_label: DOWNLOAD FAILED", screen);
        Assert.Equal(0, SavedCount(game, "Savanna"));

        File.Copy(Path.Combine(AssetServer.DefaultFolder, "HuntingSafari/V001/Savanna/lion.assetbundle"), Served("Savanna/lion.assetbundle"), true);
        File.Delete(Served("Savanna/scene_savanna.assetbundle_zip"));
        screen = game.Do("click yes_or_no_yes_button", "wait 5", "screen");
        Assert.DoesNotContain("dialog", screen);
        Assert.Contains("sprite Container_download: downloaded", screen);

        server.Stop();
        screen = game.Do("click ui_top_menu_back_button_bk", "click main_menu_store_button_bk", "click special_button_bk", "wait 2", "screen");
        Assert.Contains("label yes_or_no_title_label: DOWNLOAD FAILED", screen);
        Assert.False(File.Exists(Saved(game, "Weapons/weapon_g26.assetbundle")));
    }
}
