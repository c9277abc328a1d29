/*
 * Checks ItemsManager's random item creation, the saving and reloading of item lists, the lookup
 * of the selected item, and upgrades, on the instance from a freshly started map 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// Starting map 0 with cleared prefs makes ItemsManager.instance available with no saved items.
    /// </summary>
    static ItemsManager Items()
    {
        Harness.StartMap(0);
        return ItemsManager.instance;
    }

    [Fact]
    public void CreatedItemsHaveLevelBonusAndOptionsOfTheirType()
    {
        ItemsManager items = Items();
        // Fifty random draws check the ranges: level 1 to 5, a sword's damage less 2 per level
        // above 1 within 5 to 14, a ring's crit less 1 per level within 5 to 15, and 1 to 3
        // options in use.
        for (int i = 0; i < 50; i++)
        {
            BaseItem sword = items.CreateSword();
            Assert.Equal(1, sword.typeItem);
            Assert.InRange(sword.level, 1, 5);
            Assert.InRange(sword.damage - (sword.level - 1) * 2, 5, 14);
            int used = sword.options.Count(o => o.value != 0);
            Assert.InRange(used, 1, 3);

            BaseItem ring = items.CreateRing();
            Assert.Equal(3, ring.typeItem);
            Assert.InRange(ring.perRateCrit - (ring.level - 1), 5, 15);
            // Option 7 stays zero on rings and pendants, yet at least one of 50 armours gets a
            // value for it.
            Assert.Equal(0, ring.options[7].value);
            Assert.Equal(0, items.CreatePendant().options[7].value);
            Assert.All(ring.options.Where(o => o.value != 0), o => Assert.InRange(o.value, ring.level, 5 * 2 + (ring.level - 1) * 2));
        }
        Assert.Contains(Enumerable.Range(0, 50).Select(_ => items.CreateArmor()), a => a.options[7].value != 0);
    }

    [Fact]
    public void SavedListsLoadBackAndSelectedItemIsFoundOrFresh()
    {
        ItemsManager items = Items();
        // With nothing selected, a fresh item is returned: a sword with damage 0 and a ring that
        // still has 8 options.
        Assert.Equal(0, items.GetSelectedSword().damage);
        Assert.Equal(8, items.GetSelectedRing().options.Count);

        items.AddSword(2);
        items.AddRing(3);
        items.listSwords.listSwords[0].isSelect = true;
        items.SaveSwords();
        // JSON snapshots are taken before reloading; GetSwords and GetRings must rebuild lists
        // that serialize identically.
        string swords = JsonUtility.ToJson(items.listSwords), rings = JsonUtility.ToJson(items.listRings);

        items.GetSwords();
        items.GetRings();
        Assert.Equal(swords, JsonUtility.ToJson(items.listSwords));
        Assert.Equal(rings, JsonUtility.ToJson(items.listRings));
        Assert.Equal(8, items.listSwords.listSwords[0].options.Count);
        // The selected sword is the very instance held in the list, not a copy.
        Assert.Same(items.listSwords.listSwords[0], items.GetSelectedSword());
        Assert.Equal(2, items.GetSelectedSword().star);
    }

    [Fact]
    public void UpgradeRaisesLevelTheTypesStatAndUsedOptionsOnly()
    {
        ItemsManager items = Items();
        BaseItem armor = items.CreateArmor(), ring = items.CreateRing(), pendant = items.CreatePendant(), sword = items.CreateSword();
        float a = armor.armor, r = ring.perRateCrit, p = pendant.perIncHealth, s = sword.damage;
        float[] options = armor.options.Select(o => o.value).ToArray();
        items.UpgradeArmor(armor);
        items.UpgradeRing(ring);
        items.UpgradePendant(pendant);
        items.UpgradeSword(sword);
        Assert.Equal(a + 1, armor.armor);
        Assert.Equal(r + 1, ring.perRateCrit);
        Assert.Equal(p + 1, pendant.perIncHealth);
        Assert.Equal(s + 2, sword.damage);
        Assert.Equal(0, armor.damage + ring.damage + pendant.damage);
        // Each option that was zero stays zero, and each option in use gains 1.
        for (int i = 0; i < 8; i++) Assert.Equal(options[i] == 0 ? 0 : options[i] + 1, armor.options[i].value);
    }
}
