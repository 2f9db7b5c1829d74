using System;
using System.Windows.Forms;

//
// class containing main entry method
//
internal class MainEntryClass
{
    //
    // main entry method
    //
    [STAThread]
    static void Main(string[] args)
    {
        // The constructor builds the tray icon and starts the server; no form exists, so Run keeps
        // the message loop alive.
        AviatorClass aviator = new AviatorClass();
        Application.Run();
    }
}
