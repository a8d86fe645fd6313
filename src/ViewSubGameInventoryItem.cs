/*
 * Builds the view for one inventory item. ProcessLogicElement creates a 3D GUI image named after
 * the item and loads its texture from the adventure's texture path with the item name appended,
 * e.g. "Items/" and "key" give "Items/key". It then attaches a ViewSubGameInventoryScript linked
 * to the inventory and the item. It reads ParentView, so ParentView must be set before Logic, as
 * hOnPush does.
 */
using UnityEngine;

public class ViewSubGameInventoryItem : ViewElement
{
    protected ISubGameItem _logicItem;
    public GUI3DImage icon;
    protected IGUIFactory guiFactory;
    public ViewSubGameInventoryScript script; 
    public ViewSubGameInventory ParentView;

    protected override void ProcessLogicElement()
    {
        base.ProcessLogicElement();

        _logicItem = (ISubGameItem) Logic;
        guiFactory = ApplicationManager.Services.Get<IGUIFactory>() as IGUIFactory;

        icon = guiFactory.Get<IGUIImage>() as GUI3DImage;
        icon.GameObject.name = _logicItem.Name;

        AdventureDef def = ParentView.LogicInventory.Adventure.Def;
        string path = def.InventoryItemsTexturePath;
        path += _logicItem.Name;
        icon.CreateFromImage(path);

        script = icon.GameObject.AddComponent(typeof(ViewSubGameInventoryScript)) as ViewSubGameInventoryScript;
        script.LogicInventory = ParentView.LogicInventory;
        script.LogicItem = (SubGameItem) _logicItem;
    }
}
