/*
 * Keeps the list of held items and announces each addition and removal through OnPush and OnPop,
 * which the inventory view listens to. Items are matched by name, ignoring case. Adding by name
 * also destroys the scene object of that name. Serialize and Unserialize turn the list into
 * comma-separated names and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SubGameInventory : LogicElement
{
    public delegate void SubGameInventoryEvent(ISubGameItem item);

    public event SubGameInventoryEvent OnPush;
    public event SubGameInventoryEvent OnPop;

    public AdventureLogic Adventure;

    protected List<ISubGameItem> _items = new List<ISubGameItem>();

    public void Push(ISubGameItem item)
    {
        _items.Add(item);
        if (OnPush != null)
            OnPush(item);
    }

    public void Pop(ISubGameItem item)
    {
        // OnPop is raised even when the item was not in the list.
        _items.Remove(item);
        if (OnPop != null)
            OnPop(item);
    }

    // Inventory does not accept duplicate
    // objects. So if the object is already
    // in the inventory, it will not be added.
    public void AddItemByName(string name)
    {
        // search object in the inventory
       
        foreach (ISubGameItem item in _items)
        {
            // The match ignores case, so an item named "Key" blocks adding "key".
            if (item.Name.ToLower() == name.ToLower())
                return;
        }

        // remove object in the scene
        GameObject ent = GameObject.Find(name);
        // The scene object is destroyed only if an active object with exactly this name was found;
        // the item is added either way.
        if (ent != null)
            UnityEngine.Object.Destroy(ent);

        // add item (now you did not have it)
        try
        {
            ISubGameItem newItem = new SubGameItem();
            newItem.Name = name;
            Push(newItem);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }

        Debug.Log(name + " Added To Inventory");
    }


    public void RemoveItemByName(string name)
    {
        // Only the first match that ignores case is removed; if nothing matches, no event is
        // raised.
        ISubGameItem item = null;
        foreach (ISubGameItem aitem in _items)
        {
            if (aitem.Name.ToLower() == name.ToLower())
            {
                item = aitem;
                break;
            }
        }

        if (item != null)
        {
            Pop(item);
            Debug.Log(name + " Removed To Inventory");
        }
    }

    public bool HasItem(string name)
    {
        foreach (ISubGameItem item in _items)
        {
            if (item.Name.ToLower() == name.ToLower())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the exact opposite of HasItem.
    /// </summary>
    public bool HasNotItem(string name)
    {
        foreach (ISubGameItem item in _items)
        {
            if (item.Name.ToLower() == name.ToLower())
                return false;       
        }

        return true;
    }

    public string Serialize()
    {
        string str = string.Empty;

        // Every name gets a trailing comma: items "key" and "map" give "key,map,", and an empty
        // inventory gives an empty string.
        foreach (ISubGameItem item in _items)
            str += item.Name + ",";

        return str;
    }

    public void Unserialize(string str)
    {
        string[] values = str.Split(new char[] { ',' });

        foreach (string value in values)
        {
            // Skips the empty piece left by the trailing comma; each name goes through
            // AddItemByName, so duplicates are dropped and matching scene objects are destroyed.
            if (value == string.Empty)
                continue;

            AddItemByName(value);
        }
    }
}

public class SubGameItem : LogicElement, ISubGameItem
{
    protected string _name;
    public string Name
    {
        get {
            return _name;
        }
        set {
            _name = value;
        }
    }
}
