/*
 * Turns script object names into services: a "$" prefix finds a service by name, and a "^" prefix
 * finds one by the type Type.GetType gives for the name. Names that stay unresolved and contain a
 * dot are reported as script errors; other unresolved names just return null.
 */
using XMLScript;

public class ScriptApplicationManagerLocator : IScriptExternalLocator
{
    public object GetObject(string objectName)
    {
        object obj = null;

        if (objectName.StartsWith("$"))
            obj = ApplicationManager.Services.Get(objectName.Replace("$", string.Empty));

        if (objectName.StartsWith("^"))
        {
            string serviceName = objectName.Replace("^", string.Empty);
            System.Type serviceType = System.Type.GetType(serviceName);
            obj = ApplicationManager.Services.Get(serviceType);
        }

        if ((obj == null) && (objectName.Contains(".")))
            ScriptManager.Error("Can't find '" + objectName + "' reference");

        return obj;
    }
}
