using UnityEngine;
using System.Collections.Generic;

//The ChatFilter_Tree class is where we apply methods to any and all instances of the trees we generate.
public class ChatFilter_Tree : MonoBehaviour
{
    //Static values that we can access and pass information through within our different method calls.
    static Tree activeTree;
    static bool staticOnlyFindWholeWords;
    static int staticCheckpoint;

    //This is a single tree class that houses the initial and active Node pointers, and a list for every node generated on this specific tree.
    public class Tree
    {
        //We make an initial node to hold reference and start our traversals from.
        public Node initNode;
        //Also make an active node pointer that we can use to trace a string.
        public Node activeNode;

        //This is a big list of all the nodes generated. This is used when 'StretchedLanguages' is checked to retroactively apply stretchLanguage mode to all nodes.
        public List<Node> allNodes;

        public Tree()
        {
            //Constructor and make the initial node.
            allNodes = new List<Node>();
            // Set only while the root is created, so it lands in allNodes; cleared afterwards so
            // nodes built outside a tree are not registered.
            ChatFilter_Tree.activeTree = this;
            initNode = new Node();
            activeNode = initNode;
            ChatFilter_Tree.activeTree = null;
        }

        //Add a new search filter to the tree.
        public void AddFilter(string newFilter)
        {
            //Call the initNode's AddString method to generate new nodes for anything that isn't already set up for this string.
            ChatFilter_Tree.activeTree = this;
            // New nodes made by AddString register in allNodes through activeTree.
            initNode.AddString(newFilter);
            ChatFilter_Tree.activeTree = null;
        }

        //This method is the core to iterating across new input strings.
        public int TraverseFromIndex(string inputString, int index, bool onlyFindWholeWords = true, bool filterBrokenApartWords = false)
        {
            //Filter out whole words upon completion according to the received setting.
            int latestFoundDirtyWord = -1;
            // Every call restarts at the root. The return value is the inclusive index of the
            // match's last char, or -1.
            activeNode = initNode;

            //Loop while we're getting legitimate chars from the string from each node.
            while (true)
            {
                //If we're past the end of the string, check for word completion and return the result.
                if (index >= inputString.Length)
                {
                    // At the end of "cat" the index is 3 and the match ends at 2.
                    int wordEnd = CheckForWordCompletion(index);
                    // In partial mode an unfinished path still reports the last complete word
                    // passed on the way, as does a broken-apart word that ended at a non-letter.
                    if ((!onlyFindWholeWords || filterBrokenApartWords) && wordEnd == -1)
                    {
                        return latestFoundDirtyWord;
                    }
                    return wordEnd;
                }

                //If this node does not contain a pointer for child index 'index', it'll get kicked to the else condition.
                Node foundChildNode = activeNode.FindNode(inputString[index++]);
                if (foundChildNode == null)
                {
                    //If this character wasn't a letter, finish traversal with CheckForWordCompletion.
                    if (!char.IsLetter(inputString[index - 1]))
                    {
                        // A non-letter ends the word: for "a cat." from index 2, '.' makes the
                        // index 5 here and the match ends at 4.
                        int wordEnd = CheckForWordCompletion(index - 1);

                        //When filtering broken apart words, remember the completed word and keep going.
                        if (filterBrokenApartWords)
                        {
                            // The non-letter is skipped and the same node is kept, so "c.a.t"
                            // still matches "cat".
                            if (wordEnd != -1)
                            {
                                latestFoundDirtyWord = wordEnd;
                            }
                        }
                        else
                        {
                            if (!onlyFindWholeWords && wordEnd == -1)
                            {
                                return latestFoundDirtyWord; //We didn't find a bad one, return a -1.
                            }
                            return wordEnd;
                        }
                    }
                    //Kill abstract words if they were too word-like in onlyWholeWords case.
                    else
                    {
                        // A letter that leads nowhere: whole-word mode rejects "cats" for "cat",
                        // while partial mode returns the end of "cat" found earlier, and so does
                        // broken-apart mode for a "cat" that ended at a non-letter ("cat dog").
                        if (!onlyFindWholeWords || filterBrokenApartWords)
                        {
                            return latestFoundDirtyWord;
                        }
                        return -1;
                    }
                }
                else//In the case that we are on a valid character and found a node pointer to it, we track into that character's referenced node.
                {
                    activeNode = foundChildNode;

                    //And in the whole cases where we're only filtering broken apart things if a word is referenced:
                    //If this current node is built to reference a filtered word, we want to store this index behind us in latestFoundDirtyWord.
                    //Eg. when getting "stOp OUT" we get hasWord back as true after "p" but don't yet know if its the end of a word, hence it gets marked here.
                    if (!onlyFindWholeWords && activeNode.IfNode('\0'))
                    {
                        // A '\0' link marks the end of a listed word.
                        latestFoundDirtyWord = index - 1;
                    }
                }
            }
        }

        private int CheckForWordCompletion(int index)
        {
            // index is one past the last consumed char.
            if (activeNode.IfNode('\0'))
            {
                return index - 1;
            }
            else
            {
                return -1;
            }
        }
    }

    //This is a single node with knowledge of it's own char value, it's child nodes, and the chars to get to those children nodes.
    public class Node
    {
        /// <summary>
        /// Root and end-of-word nodes hold '\0'.
        /// </summary>
        public char myChar;//The character of this node.
        public Node[] children;//What other nodes you can visit from here.
        /// <summary>
        /// paths[i] leads to children[i]; both arrays always have the same length.
        /// </summary>
        public char[] paths;//What characters need to be received to get to those other nodes. Indices of 'chars' and 'nodes' align.

        public Node(char newChar = '\0')
        {
            //Constructor. Set default values to this char and empty references.
            myChar = newChar;
            children = new Node[0];
            paths = new char[0];

            //Also, if we're ADDING the node to a tree, add this node to the tree's allNode list to keep track of all nodes on a tree.
            if (ChatFilter_Tree.activeTree != null)
            {
                ChatFilter_Tree.activeTree.allNodes.Add(this);
            }
        }

        public string GetString()
        {
            //This is a debugging method that simply adds every single path for this line down for debugging purposes.
            string output = string.Empty;
            for (int i = 0; i < paths.Length; i++)
            {
                output += paths[i];
            }
            return output;
        }

        //Returns true or false if a certain value takes you any new link on this node.
        public bool IfNode(char value)
        {
            return (FindNode(value) != null);
        }

        //This method iterates through the valid links on this node and looks for the responding one. Null is returned if nothing is found.
        public Node FindNode(char value)
        {
            // AddNode stores lowercase paths, so those paths match either case. When a char
            // appears twice, the first link wins.
            value = char.ToLower(value);
            for (int i = 0; i < this.paths.Length; i++)
            {
                if (this.paths[i] == value)
                {
                    return children[i];
                }
            }
            return null;
        }

        //This method takes in a string and adds all the relevant node links and nodes if necessary.
        public void AddString(string newString)
        {
            //If the string only has one char left, link it to an end node.
            if (newString.Length == 1)
            {
                // The '\0' child marks where a word ends, so "cat" and "cats" can share one path.
                Node writableNode = AddNode(newString[0]);
                writableNode.AddNode('\0');
            }
            else//Else, grab the character at 0, tie the receiving (or generating) node to this one, and give that node the remaining string.
            {
                // An empty string fails on newString[0]; GenerateTree skips empty entries before
                // calling.
                Node writableNode = AddNode(newString[0]);
                writableNode.AddString(newString.Substring(1));
            }
        }

        //This method takes in a char and adds it to the bundle of paths supported by this node, generating a new node of the requested char if necessary.
        public Node AddNode(char newValue)
        {
            // Lowercased so listed words match regardless of case.
            newValue = char.ToLower(newValue);

            //If we already have the requested node, return it instead of adding a new one.
            Node foundNode = FindNode(newValue);
            if (foundNode != null)
            {
                return foundNode;
            }
            else
            {
                //Otherwise grow the arrays by one to make room for the new link.
                Node[] newChildren = this.children;
                // Grows by one and copies, so indices of existing links stay put.
                this.children = new Node[newChildren.Length + 1];
                char[] newPaths = this.paths;
                this.paths = new char[newPaths.Length + 1];

                //Here, we're just re-copying the old references back into this node.
                for (int i = 0; i < newChildren.Length; i++)
                {
                    children[i] = newChildren[i];
                    paths[i] = newPaths[i];
                }

                //And then we add the new filter in at the end.
                children[newChildren.Length] = new Node(newValue);
                paths[newPaths.Length] = newValue;
                return children[newChildren.Length];
            }
        }

        //This method is called by ChatFilter when generating its tree, e.g. in the case that "StretchLanguages" is selected. 
        //To save on extra processing during the initial trace, this method is called retroactively on all new paths and EOL's after node generation.
        public void AddNodeSpecifiedValues(Node newPathNode, char newValue, Tree parentTree = null)
        {
            // ChatFilter passes no parentTree, so its calls leave allNodes unchanged.
            if (parentTree != null)
            {
                parentTree.allNodes.Add(newPathNode);
            }

            // Unlike AddNode, there is no lookup first: a char already on this node is added
            // again, and FindNode keeps returning the earlier link.
            Node[] newChildren = this.children;
            this.children = new Node[newChildren.Length + 1];
            char[] newPaths = this.paths;
            this.paths = new char[newPaths.Length + 1];

            for (int i = 0; i < newChildren.Length; i++)
            {
                children[i] = newChildren[i];
                paths[i] = newPaths[i];
            }
            children[newChildren.Length] = newPathNode;
            paths[newPaths.Length] = newValue;
        }
    }
}
