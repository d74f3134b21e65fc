/// <summary>
/// Shop goods types (GoodsConfig.type). Any other type is a role skin; the numbers are the ones
/// LocalDataMgr.UseGoods switches on.
/// </summary>
public enum ProductType
{
    ProductTypeCar = 2,         //炸弹(坐骑)
    ProductTypeRidEffect = 3,   //角色特效
    ProductTypeBombEffect = 4,  //炸弹特效
}
