/// <summary>
/// Maps each plane id (FIRE = 1 through SPARK = 13, with DEFAULT = 5) to its DB lock key, its power
/// multiplier and its display name, and answers lock and selection questions through DB. DEFAULT
/// has no lock key and is never locked; every mapping throws on values outside the enum.
/// </summary>
public class PlaneIdentifier
{
	public enum PlaneIDs
	{
		FIRE        = 1,
		BEAST		,
		LEAF		,
		LIGHTNING	,
		DEFAULT		,
        WATER		,
        CLOUD		,
        DARK		,
        FRIED		,
        ICE        	,
        KAMI        ,
        PIZZA       ,
        SPARK	
	}
		
	public static string GetDBKey (PlaneIDs identifier)
	{
		switch (identifier)
		{
            case PlaneIDs.FIRE:
				return "KEY_FOR__PLANE_LOCKED_FIRE_PLANE";
            case PlaneIDs.BEAST:
                return "KEY_FOR__PLANE_LOCKED_BEAST_PLANE";
            case PlaneIDs.LEAF:
                return "KEY_FOR__PLANE_LOCKED_LEAF_PLANE";
            case PlaneIDs.LIGHTNING:
                return "KEY_FOR__PLANE_LOCKED_LIGHTNING_PLANE";
            case PlaneIDs.DEFAULT:
                return string.Empty;
            case PlaneIDs.WATER:
                return "KEY_FOR__PLANE_LOCKED_WATER_PLANE";
            case PlaneIDs.CLOUD:
                return "KEY_FOR__PLANE_LOCKED_CLOUD_PLANE";
            case PlaneIDs.DARK:
                return "KEY_FOR__PLANE_LOCKED_DARK_PLANE";
            case PlaneIDs.FRIED:
                return "KEY_FOR__PLANE_LOCKED_FRIED_PLANE";
            case PlaneIDs.ICE:
                return "KEY_FOR__PLANE_LOCKED_ICE_PLANE";
            case PlaneIDs.KAMI:
                return "KEY_FOR__PLANE_LOCKED_KAMI_PLANE";
            case PlaneIDs.PIZZA:
                return "KEY_FOR__PLANE_LOCKED_PIZZA_PLANE";
            case PlaneIDs.SPARK:
                return "KEY_FOR__PLANE_LOCKED_SPARK_PLANE";
            default:
				throw new System.Exception("Unknown identifier: " + identifier);
		}
	}

    /// <summary>
    /// provide the value according to the better stats for the improved/more efficient planes
    /// </summary>
    public static int GetPowerMultiplier(PlaneIDs identifier)
    {
        switch (identifier)
        {
            case PlaneIDs.FIRE:
                return 1;
            case PlaneIDs.BEAST:
                return 3;
            case PlaneIDs.LEAF:
                return 1;
            case PlaneIDs.LIGHTNING:
                return 1;
            case PlaneIDs.DEFAULT:
                return 1;
            case PlaneIDs.WATER:
                return 1;
            case PlaneIDs.CLOUD:
                return 1;
            case PlaneIDs.DARK:
                return 1;
            case PlaneIDs.FRIED:
                return 1;
            case PlaneIDs.ICE:
                return 1;
            case PlaneIDs.KAMI:
                return 4;
            case PlaneIDs.PIZZA:
                return 2;
            case PlaneIDs.SPARK:
                return 3;
            default:
                throw new System.Exception("Unknown identifier: " + identifier);
        }
    }

	/// <summary>
	/// The display name can differ from the id: DEFAULT shows "Original" and KAMI shows "Golden".
	/// </summary>
	public static string GetName(PlaneIDs identifier)
	{
		switch (identifier)
		{
            case PlaneIDs.FIRE:
                return "Fire";
            case PlaneIDs.BEAST:
                return "Beast";
            case PlaneIDs.LEAF:
                return "Leaf";
            case PlaneIDs.LIGHTNING:
                return "Lightning";
            case PlaneIDs.DEFAULT:
                return "Original";
            case PlaneIDs.WATER:
                return "Water";
            case PlaneIDs.CLOUD:
                return "Cloud";
            case PlaneIDs.DARK:
                return "Dark";
            case PlaneIDs.FRIED:
                return "Fried";
            case PlaneIDs.ICE:
                return "Ice";
            case PlaneIDs.KAMI:
                return "Golden";
            case PlaneIDs.PIZZA:
                return "Pizza";
            case PlaneIDs.SPARK:
                return "Spark";
            default:
				throw new System.Exception("Unknown identifier: " + identifier);
		}
	}
	
	public static PlaneIDs GetIDsEnum(int id)
	{
		// The cast does not check the value, so for example 14 yields an undefined id that the
		// switch methods above reject with an exception.
		return (PlaneIDs)id;
	}

	public static bool PlaneIsLocked(PlaneInfo info)
	{
		// DEFAULT is checked first because its DB key is an empty string.
		if (info.id == PlaneIDs.DEFAULT)
		{
			return false;
		}
		
		// A stored 0 means unlocked and any other value means locked.
		return DB.getIntForKey(GetDBKey(info.id)) == 0 ? false : true;
	}
	
	public static bool PlaneIsActive(PlaneInfo info)
	{
		// Selection is stored as the enum's integer value, so a stored 5 marks DEFAULT as the
		// active plane.
		int index = DB.getIntForKey("KEY_FOR_INDEX_OF_SELECTED_PLANE");
		return ((int) info.id) == index;
	}
}
