/*
 * Relays read and search notifications carried in XmlSubsetClass event args to matching Module1
 * callbacks, one handler each, passing the id with its message or the final count cast to int;
 * sender is never used.
 */
using XmlSubsetNamesSpace;

class CspEventReceiver{

    public void OnReceiveReadedEvent(object sender, XmlSubsetNamesSpace.XmlSubsetClass.FireNotifyReadEventArgs e){
        Module1.CallbackOnNotifyReadedFromWrapperToCom ((int)e.id, e.Message);
    }

    public void OnReceiveReadFinishedEvent(object sender, XmlSubsetNamesSpace.XmlSubsetClass.FireNotifyReadFinishEventArgs e){
        Module1.CallbackOnReceiveReadFinishedFromWrapperToCom ((int)e.totalReadedCount);
    }


    public void OnReceiveSearchedEvent(object sender, XmlSubsetNamesSpace.XmlSubsetClass.FireNotifySearchEventArgs e){
        Module1.CallbackOnNotifySearchedFromWrapperToCom ((int)e.id, e.Message);
    }

    public void OnReceiveSearchFinishedEvent(object sender, XmlSubsetNamesSpace.XmlSubsetClass.FireNotifySearchFinishEventArgs e){
        // The search-finished count comes from the field named totalReadedCount, the same name the
        // read-finished handler reads.
        Module1.CallbackOnReceiveSearchFinishedFromWrapperToCom ((int)e.totalReadedCount);
    }
}
