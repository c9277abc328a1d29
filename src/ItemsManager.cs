/*
 * Holds the player's sword, armor, ring and pendant lists, loading each from PlayerPrefs as JSON
 * in Awake and saving each back under its own key. The Create methods roll a random item from the
 * matching config: a level from 1 to 5, a main stat plus one upgrade step per level above 1, and a
 * random number of options rolled the same way. The Upgrade methods raise the level by one and add
 * the same step, so an upgraded item still follows the creation formula. The Add methods create an
 * item with a given star, append it and save at once.
 */
using UnityEngine;

public class ItemsManager : MonoBehaviour
{
    public static ItemsManager instance;

    public ListSword listSwords;

    public ListArmor listArmors;

    public ListPendant listPendants;

    public ListRing listRings;

    public Player player;

    /// <summary>
    /// Option tables indexed by option id, each entry giving minValue, maxValue and valueUpgrade.
    /// </summary>
    public OptionConfig dataSwordOption;

    public OptionConfig dataArmorOption;

    public OptionConfig dataRingOption;

    public OptionConfig dataPendantOption;

    public SwordConfig dataSword;

    public ArmorConfig dataArmor;

    public RingConfig dataRing;

    public PendantConfig dataPendant;

    private void Awake()
    {
        instance = this;
        // Loaded in Awake so the lists exist before any other script's Start asks for a selected
        // item.
        GetSwords();
        GetArmors();
        GetRings();
        GetPendants();
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    private void Test()
    {
        BaseItem item = CreateSword();
        item.isSelect = true;
        listSwords.AddSword(item);
        SaveSwords();

        item = CreateArmor();
        item.isSelect = true;
        listArmors.AddArmor(item);
        SaveArmors();

        item = CreateRing();
        item.isSelect = true;
        listRings.AddRing(item);
        SaveRings();

        item = CreatePendant();
        item.isSelect = true;
        listPendants.AddPendant(item);
        SavePendants();
    }

    public BaseItem CreateSword()
    {
        BaseItem baseItem = new BaseItem();
        baseItem.typeItem = 1;
        // Integer Random.Range excludes the top value, so the level is 1 to 5.
        baseItem.level = Random.Range(1, 6);
        // Base roll plus one valueUpgrade per level above 1. Example: level 3 with a valueUpgrade
        // of 4 adds 8 to the roll.
        baseItem.damage = Random.Range(dataSword.minDmg, dataSword.maxDmg) + (baseItem.level - 1) * dataSword.valueUpgrade;
        baseItem.valueUpgrade = dataSword.valueUpgrade;
        // The +1 makes the option count include both config bounds.
        int countOption = Random.Range(dataSword.minOption, dataSword.maxOption + 1);
        for (int i = 0; i < countOption; i++)
        {
            // Sword and armor options draw ids 0 to 7; nothing here stops the same id being drawn
            // twice.
            int idOption = Random.Range(0, 8);
            int valueOption = Random.Range(dataSwordOption.optionConfigs[idOption].minValue, dataSwordOption.optionConfigs[idOption].maxValue + 1);

            valueOption += (baseItem.level - 1) * dataSwordOption.optionConfigs[idOption].valueUpgrade;

            // The option carries its own valueUpgrade alongside its level-scaled value.
            Option option = new Option(idOption, valueOption, dataSwordOption.optionConfigs[idOption].valueUpgrade);
            baseItem.AddOption(option);
        }
        return baseItem;
    }

    public BaseItem CreateArmor()
    {
        BaseItem baseItem = new BaseItem();
        baseItem.typeItem = 2;
        baseItem.level = Random.Range(1, 6);
        baseItem.armor = Random.Range(dataArmor.minArmor, dataArmor.maxArmor) + (baseItem.level - 1) * dataArmor.valueUpgrade;
        baseItem.valueUpgrade = dataArmor.valueUpgrade;

        int countOption = Random.Range(dataArmor.minOption, dataArmor.maxOption + 1);
        for (int i = 0; i < countOption; i++)
        {
            int idOption = Random.Range(0, 8);
            int valueOption = Random.Range(dataArmorOption.optionConfigs[idOption].minValue, dataArmorOption.optionConfigs[idOption].maxValue + 1);

            valueOption += (baseItem.level - 1) * dataArmorOption.optionConfigs[idOption].valueUpgrade;
            Option option = new Option(idOption, valueOption, dataArmorOption.optionConfigs[idOption].valueUpgrade);
            baseItem.AddOption(option);
        }
        return baseItem;
    }

    public BaseItem CreateRing()
    {
        BaseItem baseItem = new BaseItem();
        baseItem.typeItem = 3;
        baseItem.level = Random.Range(1, 6);
        baseItem.perRateCrit = Random.Range(dataRing.minPerRateCrit, dataRing.maxPerRateCrit) + (baseItem.level - 1) * dataRing.valueUpgrade;
        baseItem.valueUpgrade = dataRing.valueUpgrade;

        int countOption = Random.Range(dataRing.minOption, dataRing.maxOption + 1);
        for (int i = 0; i < countOption; i++)
        {
            // Ring and pendant options draw ids 0 to 6 only.
            int idOption = Random.Range(0, 7);
            int valueOption = Random.Range(dataRingOption.optionConfigs[idOption].minValue, dataRingOption.optionConfigs[idOption].maxValue + 1);
            valueOption += (baseItem.level - 1) * dataRingOption.optionConfigs[idOption].valueUpgrade;

            Option option = new Option(idOption, valueOption, dataRingOption.optionConfigs[idOption].valueUpgrade);
            baseItem.AddOption(option);
        }
        return baseItem;
    }

    public BaseItem CreatePendant()
    {
        BaseItem baseItem = new BaseItem();
        baseItem.typeItem = 4;
        baseItem.level = Random.Range(1, 6);
        baseItem.perIncHealth = Random.Range(dataPendant.minPerIncHealth, dataPendant.maxPerIncHealth) + (baseItem.level - 1) * dataPendant.valueUpgrade;
        baseItem.valueUpgrade = dataPendant.valueUpgrade;
        int countOption = Random.Range(dataPendant.minOption, dataPendant.maxOption + 1);
        for (int i = 0; i < countOption; i++)
        {
            int idOption = Random.Range(0, 7);
            int valueOption = Random.Range(dataPendantOption.optionConfigs[idOption].minValue, dataPendantOption.optionConfigs[idOption].maxValue + 1);
            valueOption += (baseItem.level - 1) * dataPendantOption.optionConfigs[idOption].valueUpgrade;

            Option option = new Option(idOption, valueOption, dataPendantOption.optionConfigs[idOption].valueUpgrade);
            baseItem.AddOption(option);
        }
        return baseItem;
    }

    public void SaveSwords()
    {
        string json = JsonUtility.ToJson(listSwords);
        // Each list is stored as JSON under its own key, which the matching Get method reads back.
        PlayerPrefs.SetString("ListSword", json);
    }

    public void SaveArmors()
    {
        string json = JsonUtility.ToJson(listArmors);
        PlayerPrefs.SetString("ListArmor", json);
    }

    public void SaveRings()
    {
        string json = JsonUtility.ToJson(listRings);
        PlayerPrefs.SetString("ListRing", json);
    }

    public void SavePendants()
    {
        string json = JsonUtility.ToJson(listPendants);
        PlayerPrefs.SetString("ListPendant", json);
    }

    public void GetSwords()
    {
        string json = PlayerPrefs.GetString("ListSword");
        // An empty or missing key, as left by PlayerProfile.PlayerFirstPlay, yields a new empty
        // list.
        if (!json.Equals(string.Empty))
        {
            listSwords = JsonUtility.FromJson<ListSword>(PlayerPrefs.GetString("ListSword"));
        }
        else
        {
            listSwords = new ListSword();
        }
    }

    public void GetArmors()
    {
        string json = PlayerPrefs.GetString("ListArmor");
        if (!json.Equals(string.Empty))
        {
            listArmors = JsonUtility.FromJson<ListArmor>(PlayerPrefs.GetString("ListArmor"));
        }
        else
        {
            listArmors = new ListArmor();
        }
    }

    public void GetRings()
    {
        string json = PlayerPrefs.GetString("ListRing");
        if (!json.Equals(string.Empty))
        {
            listRings = JsonUtility.FromJson<ListRing>(PlayerPrefs.GetString("ListRing"));
        }
        else
        {
            listRings = new ListRing();
        }
    }

    public void GetPendants()
    {
        string json = PlayerPrefs.GetString("ListPendant");
        if (!json.Equals(string.Empty))
        {
            listPendants = JsonUtility.FromJson<ListPendant>(PlayerPrefs.GetString("ListPendant"));
        }
        else
        {
            listPendants = new ListPendant();
        }
    }

    public BaseItem GetSelectedSword()
    {
        // Which item counts as selected is decided inside the list class.
        return listSwords.GetSelectedSword();
    }

    public BaseItem GetSelectedArmor()
    {
        return listArmors.GetSelectedArmor();
    }

    public BaseItem GetSelectedRing()
    {
        return listRings.GetSelectedRing();
    }

    public BaseItem GetSelectedPendant()
    {
        return listPendants.GetSelectedPendant();
    }

    public void UpgradeSword(BaseItem sword)
    {
        // Level and main stat rise together by one step, matching the creation formula; nothing is
        // saved here, so the caller must call the matching Save method.
        sword.level++;
        sword.damage += sword.valueUpgrade;
        sword.UpgradeOption();
    }

    public void UpgradeArmor(BaseItem armor)
    {
        armor.level++;
        armor.armor += armor.valueUpgrade;
        armor.UpgradeOption();
    }

    public void UpgradeRing(BaseItem ring)
    {
        ring.level++;
        ring.perRateCrit += ring.valueUpgrade;
        ring.UpgradeOption();
    }

    public void UpgradePendant(BaseItem pendant)
    {
        pendant.level++;
        pendant.perIncHealth += pendant.valueUpgrade;
        pendant.UpgradeOption();
    }

    public void AddSword(int star)
    {
        BaseItem baseItem = CreateSword();
        // The star is set after creation, and the item is saved with the whole list right away.
        baseItem.star = star;
        listSwords.AddSword(baseItem);
        SaveSwords();
    }

    public void AddArmor(int star)
    {
        BaseItem baseItem = CreateArmor();
        baseItem.star = star;
        listArmors.AddArmor(baseItem);
        SaveArmors();
    }

    public void AddRing(int star)
    {
        BaseItem baseItem = CreateRing();
        baseItem.star = star;
        listRings.AddRing(baseItem);
        SaveRings();
    }

    public void AddPendant(int star)
    {
        BaseItem baseItem = CreatePendant();
        baseItem.star = star;
        listPendants.AddPendant(baseItem);
        SavePendants();
    }
}
