namespace Globals.Enums
{
    /// <summary>
    /// App功能点
    /// </summary>
    public enum func
    {
        note,
        distri_plan,
        demand,
        purchase,
        purchase_rpt,
        purchase_in,
        purchase_validata_in,
        distri_task,
        picking,
        dtbt_pick_sep,
        dtbt_load_car,
        invty_make,
        branch_recpt,
        item_add,
        item_edit,
        item_edit_price,
        item_rpt,
        collect,
        posSaleBatch,
        posSale,
        clock,
        in_common,
        allocate
    }
}
