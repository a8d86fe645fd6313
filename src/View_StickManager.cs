/*
 * Component whose Start calls Initialize and whose Update calls UpdateInputs. Both are empty
 * virtual methods for subclasses to override.
 */
using UnityEngine;

public class View_StickManager : BaseBehaviour
{
    public View_StickManager()
    {

    }
    public void Start()
    {
        this.Initialize();
    }

    protected virtual void Initialize()
    {

    }

    public void Update()
    {
        this.UpdateInputs();
    }

    protected virtual void UpdateInputs()
    {

    }
}
