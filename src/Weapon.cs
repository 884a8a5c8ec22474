// A gun's row of the WeaponConfig table, by the name GoodsFactory gives it.
global using Weapon = WeaponConfig;
