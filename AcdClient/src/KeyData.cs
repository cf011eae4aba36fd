using System;

namespace AcdClient
{
    //A structure to pair an Object or string with another object or string
    //This way we can display a meaningful value in a combobox
    //but can still store a numeric value somewhere
    internal class KeyData
    {
        //use two fields because this will allow us to store LoginIDs that are strings
       internal string ID;
       internal string Name;
       internal KeyData(string id, string name)
       {
           ID = id;
           Name = name;
       }
       public override string ToString()
       {
           // ComboBox and ListBox show an item's ToString, so Name is the visible text while ID
           // stays hidden with it.
           return Name;
       }
    }
}
