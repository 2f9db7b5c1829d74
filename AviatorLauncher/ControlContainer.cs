/*
 * Supplies the IContainer that the tray NotifyIcon is created with. It keeps an empty component
 * collection, and its Add and Remove methods do not record anything. Dispose drops the collection,
 * so Components returns null after that.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

//------------------------------------------------------------------------------------------------------
// description: functions as a container for the system tray icon
//------------------------------------------------------------------------------------------------------
internal class ControlContainer : IContainer  
{
    private ComponentCollection _components;

    public ControlContainer()
    {
        // Starting from an empty array keeps Components non-null until Dispose runs.
        _components = new ComponentCollection(new IComponent[0]);
    }

    public void Add(IComponent component)
    {

    }
    public void Add(IComponent component, String Name)
    {

    }

    public void Remove(IComponent component)
    {

    }
    public ComponentCollection Components
    {
        get
        {
            return _components;
        }
    }

    public void Dispose()
    {
        _components = null;
    }
}
