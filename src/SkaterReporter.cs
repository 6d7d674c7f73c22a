/*
 * Forwards a Report to the watcher object as a ComputeReport message; it does nothing while no
 * watcher is set.
 */
using UnityEngine;
[System.Serializable]
public class SkaterReporter : object
{
    
    public   GameObject  watcher;
    
    public   virtual   void  Send (   Report  report  )  
    {
        if( watcher == null ) { return; }
        GOTools.Send( watcher, "ComputeReport", report );
    }
    
    public   virtual   void  Main (   )  {}
    
}
