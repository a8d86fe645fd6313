/*
 * Shows the inventory as a 3D GUI container attached to the main camera, with one icon per item
 * laid out in a row. It subscribes to the inventory's push and pop events: a push creates an item
 * view, and a pop deletes the matching scene object and view, each followed by Refresh. Update
 * attaches the container to Camera.main again every frame, so it follows camera changes and undoes
 * the detach done by AdventureLogic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewSubGameInventory : ViewElement
{
    public SubGameInventory LogicInventory;
    protected GUI3DContainer container;
    protected IGUIFactory guiFactory;
    protected Camera _lastCameraMain;

    public GameObject gameObject
    {
        get 
        {
            return container.GameObject;
        }
    }

    protected Dictionary<string, ViewSubGameInventoryItem> _itemsView = new Dictionary<string, ViewSubGameInventoryItem>();

    protected override void ProcessLogicElement()
    {
        base.ProcessLogicElement();

        LogicInventory = (SubGameInventory) _logic;
        LogicInventory.OnPush += hOnPush;
        LogicInventory.OnPop += hOnPop;
        guiFactory = ApplicationManager.Services.Get<IGUIFactory>() as IGUIFactory;

        container = guiFactory.Get<IGUIContainer>() as GUI3DContainer;
        container.GameObject.name = "Inventory";
        container.GameObject.transform.localScale = Vector3.one * 3;
        container.GameObject.transform.parent = Camera.main.transform;
        
    }

    public override void Update()
    {
        base.Update();

        if (container.GameObject == null)
            return;

        if (Camera.main != null)
        {
            container.GameObject.transform.parent = Camera.main.transform;
            // The local position is reset on every frame after reparenting, so the container stays
            // at the same offset from the camera.
            container.GameObject.transform.localPosition = new Vector3(-0.03736909F, 0.01461411F, 0.05971146F);

            _lastCameraMain = Camera.main;
        }
        else
            Debug.LogError("Camera Not Found");
        
    }

    public void hOnPush(ISubGameItem logicItem) 
    {
        ViewSubGameInventoryItem viewItem = new ViewSubGameInventoryItem();
        viewItem.ParentView = this;        
        viewItem.Logic = (SubGameItem) logicItem;

        viewItem.icon.GameObject.transform.parent = container.GameObject.transform;
        viewItem.icon.GameObject.transform.localScale = Vector3.one / 333f;
        
        // Keyed by item name, so a later item with the same name replaces the earlier view in the
        // dictionary.
        _itemsView[logicItem.Name] = viewItem;
        Refresh();

    }

    public void hOnPop(ISubGameItem logicItem)
    {
        Refresh();

        GameObjectFactory goFactory = ApplicationManager.Services.Get<IGameObjectFactory>() as GameObjectFactory;
        // Finds the scene object by item name through the game object factory and destroys it if
        // one is found.
        GameObject toDelete = goFactory.Find(logicItem.Name);

        if(toDelete != null)
            GameObject.Destroy(toDelete);
        
        _itemsView.Remove(logicItem.Name);
        Refresh();
    }


    public void Refresh()
    {
        try
        {
            // Icons sit 0.005 apart along the container's local x axis, in dictionary order: the
            // third icon gets x = 0.01. The same offset is stored in the script as its rest
            // position.
            int i = 0;
            foreach (ViewSubGameInventoryItem item in _itemsView.Values)
            {
                if (item == null)
                {
                    continue;
                }
                item.script.originalLocalPos = Vector3.zero + Vector3.right * i * 0.005f;
                item.icon.GameObject.transform.localPosition = Vector3.zero + Vector3.right * i * 0.005f;
                i++;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("____" + ex);
        }
    }


    public override void Destroy()
    {
        base.Destroy();
        // Unsubscribes so the inventory stops calling into this destroyed view.
        LogicInventory.OnPush -= hOnPush;
        LogicInventory.OnPop -= hOnPop;
        container.Destroy();
    }
}
