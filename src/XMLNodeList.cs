using System;
using System.Collections;



/// <summary>
/// An indexable object that contains a number of XMLNode objects in the order in which they were retrieved from the original XML file
/// </summary>

[Serializable()]
public class XMLNodeList : ArrayList
{
    // default constructor. Simply an extension of the ArrayList class
    public XMLNodeList() : base()
    {

    }
    /// <summary>
    /// Remove and return the last element of the ArrayList
    /// </summary>
    /// <returns>The last value of the ArrayList</returns>
    public XMLNode Pop()
    {
        // An empty list gives index -1 here and throws.
        XMLNode item = (XMLNode)this[this.Count - 1];
        this.RemoveAt(this.Count - 1);

        return item;
    }

    /// <summary>
    /// Add an element to the end of the ArrayList
    /// </summary>
    /// <param name="item">    XMLNode object to be added to list</param>
    /// <returns>The number of elements in the ArrayList</returns>
    public int Push(XMLNode item)
    {
        this.Add(item);

        return this.Count;
    }
}
