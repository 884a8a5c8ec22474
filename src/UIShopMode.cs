/*
 * Fetches Shop rows from the config table by building SQL strings: by type, role rows split by
 * notSaleIcon, or weapon rows grouped by dataId divided by 100. Each method stores its result in a
 * field and returns that field.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShopMode
{
    List<Shop> roleList;
    List<Shop> weaponList;
    List<Shop> shopList;
    public List<Shop> GetShopListByType(int type)
    {
        string condition = "select * from " + Shop.tableName + " where type = " + type;
        shopList = ConfigDataHelper.Query<Shop>(condition);
        return shopList;
    }

    public List<Shop> GetRoleList(int GoName)
    {
        // Only 2 and 3 run a query; any other value returns the list from the previous call, or
        // null before the first one.
        if (GoName == 2)
        {
            string condition = "select * from " + Shop.tableName + " where type = 1 and notSaleIcon = -1";
            roleList = ConfigDataHelper.Query<Shop>(condition);
        }
        else if (GoName == 3)
        {
            string condition = "select * from " + Shop.tableName + " where type = 1 and notSaleIcon = 1";
            roleList = ConfigDataHelper.Query<Shop>(condition);
        }
        return roleList;
    }

    public List<Shop> GetWeaponList(int GoName)
    {
        switch (GoName)
        {
            case 2:
                {
                    // Cases 2 to 5 match groups 11 to 14. If dataId divides as an integer, 1203
                    // gives 12 and falls under case 3. Any other value returns the previous list.
                    string condition = "select * from " + Shop.tableName + " where type = 2 and (dataId/100) = 11";
                    weaponList = ConfigDataHelper.Query<Shop>(condition);
                    break;
                }
            case 3:
                {
                    string condition = "select * from " + Shop.tableName + " where type = 2 and (dataId/100) = 12";
                    weaponList = ConfigDataHelper.Query<Shop>(condition);
                    break;
                }
            case 4:
                {
                    string condition = "select * from " + Shop.tableName + " where type = 2 and (dataId/100) = 13";
                    weaponList = ConfigDataHelper.Query<Shop>(condition);
                    break;
                }
            case 5:
                {
                    string condition = "select * from " + Shop.tableName + " where type = 2 and (dataId/100) = 14";
                    weaponList = ConfigDataHelper.Query<Shop>(condition);
                    break;
                }
        }
        return weaponList;
    }
}
