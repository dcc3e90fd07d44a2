using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SharpCompress.Compressors.LZMA;
using Xunit;

public class GameClassesTest
{
    private class Recorded : FSMState<object>
    {
        public static List<string> Log = new List<string>();
        private readonly string name;

        public Recorded(string name)
        {
            this.name = name;
        }

        public override void Enter(int previous)
        {
            Log.Add(name + " enter from " + previous);
        }

        public override void Enter(int previous, params object[] list)
        {
            Log.Add(name + " enter from " + previous + " with " + list[0]);
        }

        public override void Exit(int next)
        {
            Log.Add(name + " exit to " + next);
        }
    }

    [Fact]
    public void StateMachineExitsTheOldStateBeforeEnteringTheNew()
    {
        Recorded.Log.Clear();
        StateMachine<object> machine = new StateMachine<object>(new object(), 2);
        machine.AddState(new Recorded("idle"), 0);
        machine.AddState(new Recorded("flee"), 1);
        machine.SetState(0);
        machine.SetState(1, "shot");
        Assert.Equal(new[] { "idle enter from -1", "idle exit to 1", "flee enter from 0 with shot" }, Recorded.Log);
        Assert.Equal(1, machine.CurrentStateId);
    }

    private static WeaponData Row(WeaponData.WeaponDataType type, float damage)
    {
        WeaponData row = new WeaponData();
        row.tableName = "AR_1_A";
        row.weaponType = WeaponData.WeaponType.AssaultRifles;
        row.weaponDataType = type;
        row.damage = damage;
        return row;
    }

    [Fact]
    public void WeaponTablesGroupRowsIntoPartLevelsAndAddTheSavedLevels()
    {
        Dictionary<WeaponData.WeaponType, List<string>> names;
        Dictionary<string, WeaponTableData> tables = WeaponTableData.GetAllTables(new List<WeaponData> {
            Row(WeaponData.WeaponDataType.DamageUpgrade, 10),
            Row(WeaponData.WeaponDataType.BaseData, 100),
            Row(WeaponData.WeaponDataType.DamageUpgrade, 20),
            Row(WeaponData.WeaponDataType.ReloadUpgrade, 0) }, out names);
        WeaponTableData table = tables["AR_1_A"];
        Assert.Equal(new List<string> { "AR_1_A" }, names[WeaponData.WeaponType.AssaultRifles]);
        Assert.Equal(20, table.GetUpdateWeaponData(0, 2).damage);
        Assert.Null(table.GetUpdateWeaponData(0, 3));
        Assert.Empty(table.GetUpdateWeaponList(11));
        Assert.Single(table.GetUpdateWeaponList(4));
        long state = PlayerDataManager.SetUpgrade(1, 0, 1);
        Assert.Equal(110, table.GetUpgradeData(state).damage);
        Assert.Equal(130, table.GetMaxData().damage);
        Assert.Equal(100, table.BaseData.damage);
    }

    private static bool Decompress(string source, string target)
    {
        bool result = false;
        using (ManualResetEvent done = new ManualResetEvent(false))
        {
            new FileDecompress(source, target, ok => { result = ok; done.Set(); }).Decompress();
            Assert.True(done.WaitOne(10000));
        }
        return result;
    }

    [Fact]
    public void DecompressUnpacksLzmaAndLeavesNothingOfABrokenFile()
    {
        string folder = Path.Combine(Path.GetTempPath(), "lzma-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        byte[] data = new byte[50000];
        new Random(1).NextBytes(data);
        MemoryStream packed = new MemoryStream();
        byte[] properties;
        using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, packed))
        {
            lzma.Write(data, 0, data.Length);
            properties = lzma.Properties;
        }
        MemoryStream file = new MemoryStream();
        file.Write(properties, 0, properties.Length);
        file.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
        byte[] body = packed.ToArray();
        file.Write(body, 0, body.Length);
        byte[] whole = file.ToArray();
        File.WriteAllBytes(Path.Combine(folder, "good_zip"), whole);
        File.WriteAllBytes(Path.Combine(folder, "broken_zip"), whole.AsSpan(0, whole.Length / 2).ToArray());

        Assert.True(Decompress(Path.Combine(folder, "good_zip"), Path.Combine(folder, "good")));
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "good")));
        Assert.False(Decompress(Path.Combine(folder, "broken_zip"), Path.Combine(folder, "broken")));
        Assert.Equal(new[] { "broken_zip", "good", "good_zip" }, SortedNames(folder));
    }

    private static string[] SortedNames(string folder)
    {
        string[] names = Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName);
        Array.Sort(names, StringComparer.Ordinal);
        return names;
    }
}
