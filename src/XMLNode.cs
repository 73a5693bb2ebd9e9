using System;
using System.Collections;
using System.Runtime.CompilerServices;

/// <summary>
/// An object that contains a list of child nodes as well as a number of specific byte values
/// </summary>
[Serializable()]
public class XMLNode : Hashtable
{
    // default constructor
    public XMLNode() : base()
    {

    }

    // shorthand for (XMLNodeList)(variable["node_name"])
    public XMLNodeList GetNodeList(string path)
    {
        // Path segments are separated by '>'; after a key holding a list, the next segment must be
        // an integer index, as in "items>item>0>name". A path ending on a list key returns the
        // list, one ending on an index returns that node.
        return GetObject(path) as XMLNodeList;
    }

    // shorthand for  (XMLNode)(variable["node_name"])
    public XMLNode GetNode(string path)
    {
        // Uses 'as', so a path that leads to another type gives null instead of throwing; a
        // non-numeric or out-of-range index still throws.
        return GetObject(path) as XMLNode;
    }

    // shorthand for (string)(variable["node_name"])
    public string GetValue(string path)
    {
        return GetObject(path) as string;
    }

    /// <summary>
    /// Get the object of the specified path from the xml tree
    /// </summary>
    /// <param name="path">    A string denoting the path of the node to return</param>
    /// <returns>An object (super class) of the indicated path</returns>
    private object GetObject(string path)
    {
        // split the path
        string[] paths = path.Split(new char[1] { '>' });

        // the node in the path currently under review
        XMLNode node = this;
        // an indexable list of list items at the current node
        XMLNodeList nodeList = null;
        // notification of whether the last path item is an indexable list or not
        bool isList = false;

        // loop through all the paths,
        for (int i = 0; i < paths.Length; i++)
        {
            // FLAG: if isList == true
            if (isList)
            {
                // attempt to retrieve the node at the specified index within the node list
                node = (XMLNode)(nodeList[Int32.Parse(paths[i])]);

                // FLAG: mark isList == false
                isList = false;
            }
            // otherwise
            else
            {
                // get the next object in the object tree
                Object obj = node[paths[i]];

                // if the resulting object is an indexable list of objects
                // FLAG: if($obj instanceof ArrayList)
                if (obj is ArrayList)
                {
                    // cast obj to be a XMLNodeList object
                    nodeList = (XMLNodeList)obj;
                    // FLAG: mark isList == true
                    isList = true;
                }
                else
                {
                    // otherwise, getObject($path) is the last defined key in the path array
                    // AND is the result requested
                    // OR path is wrong: a non-list value before the last segment ends the walk,
                    // the rest of the path is ignored and that value, or null for a missing key,
                    // is returned.
                    // FLAG: return obj
                    return obj;
                }
            }
        }

        // now that the loop is complete, check the value of isList
        // if the last path was a list (one with multiple nodes under the same heading)
        if (isList)
        {
            // return a reference to the node list nodeList
            // (note, node is no longer valid from within the context of the loop)
            return nodeList;
        }
        // return node
        // (note, node is valid now because isList == false
        // because of this, the last looked at node must be the sought after obj)
        return node;
    }
}
