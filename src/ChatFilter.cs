using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chat Filter is a configurable profanity filter system that uses trie-tree structures for fast processing and control. 
/// A static singleton of this class can be created by checking the option "Static and Persistent". 
/// A script can pass a string in via ChatFilter.Filter(string input) to use as the basis of a cleaned string. 
/// For c# compatibility, these filter results also define implicit conversions to string and bool. 
/// </summary>
public class ChatFilter : MonoBehaviour
{
    //Public filterResult class that can be cast into string or bool.
    public class FilterResult
    {
        /// <summary>
        /// Text after replacement; the no-argument constructor leaves it empty.
        /// </summary>
        public string output;
        /// <summary>
        /// True when at least one dirty word was replaced.
        /// </summary>
        public bool dirty;

        public FilterResult(string newOutput = "", bool newDirty = false)
        {
            output = newOutput;
            dirty = newDirty;
        }

        public static implicit operator string(FilterResult v)
        {
            return v.output;
        }

        public static implicit operator bool(FilterResult v)
        {
            return v.dirty;
        }
    }

    //Public enum of filter modes.
    public enum FilterMode
    {
        /// <summary>
        /// Asterisk and SingleChar repeat one char over the word's length, BleepSymbols uses random
        /// symbols, StretchWord stretches stretchWord.
        /// </summary>
        Asterisk,
        BleepSymbols,
        SingleChar,
        StretchWord,
    };

    [HideInInspector]
    public char replacementChar = '*';
    [HideInInspector]
    public FilterMode filterMode;
    [HideInInspector]
    public bool keepFirstLetter;
    [HideInInspector]
    public bool keepLastLetter;
    [HideInInspector]
    public bool onlyFilterWholeWords;
    [HideInInspector]
    public bool filterBrokenApartWords;
    [HideInInspector]
    public bool stretchedLanguage = true;
    [HideInInspector]
    public bool leetSpeak = true;
    /// <summary>
    /// The char before the last '*' is repeated to fit the word; "blee*p" on a 7-letter word gives
    /// "bleeeep".
    /// </summary>
    [HideInInspector]
    public string stretchWord = "blee*p";
    public List<string> dirtyWordList;

    private string bleepString;
    private bool bleepStringInit;

    private string recordedStretchWord;
    private string stretchHead;
    private string stretchTail;
    private char stretchChar;
    private string stretchConcat;

    //Below are the default parameters for a static singleton ChatFilter.
    [HideInInspector]
    public static ChatFilter _globalReference;
    public bool StaticAndPersistentFilter = true;
    private ChatFilter_Tree.Tree myFilterTree;


    void Awake()
    {
        // Runs before the duplicate check, so even an instance about to be destroyed builds its
        // bleep string.
        InitializeBleepString();

        //Here's where we establish our static, persistent chatfilter if we signaled for it.
        if (StaticAndPersistentFilter)
        {
            // Unity's object test: a destroyed global reads false, so a later instance can take
            // over.
            if (_globalReference)
            {
                Destroy(gameObject);
                Debug.Log("Static ChatFilter already exists, destroying new one.");
                // Returning here skips GenerateTree for the discarded duplicate.
                return;
            }
            else
            {
                _globalReference = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        //Everything after this gets done to ALL ChatFilters.
        GenerateTree();
    }

    //Filters a string through the static, persistent ChatFilter.
    public static ChatFilter.FilterResult Filter(string input)
    {
        if (_globalReference)
        {
            return _globalReference.FilterString(input);
        }

        Debug.LogError("No ChatFilter has been created.");
        // An empty result: callers get "" and dirty false, not their own input.
        return new FilterResult();
    }

    //This is the main method that should be accessed by external scripts. Simply provide a string and receive a filtered result.
    public FilterResult FilterString(string input)
    {
        if (myFilterTree == null)
        {
            Debug.LogError("The ChatFilter tree has not been generated yet.");
            return new FilterResult();
        }

        FilterResult output = new FilterResult();
        // Reset on every call; the Apply methods set it whenever they replace something.
        dirtyWordFound = false;

        //Traverse every index of the string.
        for (int i = 0; i < input.Length; i++)
        {
            //Call traverseFromIndex and do no processing if we got -1. Continue looping.
            int endOfWord = myFilterTree.TraverseFromIndex(input, i, onlyFilterWholeWords, filterBrokenApartWords);
            // -1 means no dirty word starts at i. After a replacement, later indices scan the
            // rewritten string, so they see the replaced characters rather than the originals.
            if (endOfWord < 0)
            {
                continue;
            }
            //Else, we've found a dirty word and need to replace the characters.
            input = ApplyFilterDirtySubstring(input, i, endOfWord);
        }
        output.output = input;
        output.dirty = dirtyWordFound;
        return output;
    }

    //This method removes a range of characters and replaces it according to the ChatFilter's rules. --KEEP PUBLIC
    public string ApplyFilterDirtySubstring(string input, int start = 0, int end = -1)
    {
        // end is inclusive; -1 means through the last character.
        if (end == -1)
        {
            end = input.Length - 1;
        }

        // With both keep flags set, "abcd" at 0..3 replaces only "bc" at 1..2.
        if (keepFirstLetter)
        {
            start++;
        }

        if (keepLastLetter)
        {
            end--;
        }

        // A one-letter word with both flags set is left as is and does not mark the result dirty.
        if (end - start < 0)
        {
            Debug.LogWarning("Whole dirty word kept likely because of keepFirstLetter, keepLastLetter, and a really short dirty word?");
            return input;
        }

        dirtyWordFound = true;

        //If 'end' is at the end of the input string, we have to do a head-only concatenation to prevent us from getting a 'tail' substring.
        if (end != input.Length - 1)
            return input.Substring(0, start) + ApplyFilterDirtyString(input.Substring(start, end - start + 1)) + input.Substring(end + 1);
        else
            return input.Substring(0, start) + ApplyFilterDirtyString(input.Substring(start));
    }

    //This method just takes in a string and spits out a filtered version of it.
    public string ApplyFilterDirtyString(string input)
    {
        dirtyWordFound = true;

        if (filterMode == FilterMode.StretchWord)
        {
            // Parsed on first use only; a later change to stretchWord is not reparsed here.
            if (recordedStretchWord == null)
            {
                FindStretchVars();
            }

            //If the dirty string is shorter than the stretch word, just use the de-trashed version of the stretch word. 
            if (input.Length < stretchWord.Length)
            {
                // Lengths count the '*', so with "blee*p" any word under 6 chars becomes "bleep".
                return stretchConcat;
            }
            else
            {
                // A 7-char word gives "blee" plus 2 extra 'e' plus "p", which is "bleeeep", 7
                // chars.
                return stretchHead + ExtendChar(stretchChar, input.Length - stretchConcat.Length) + stretchTail;
            }
        }
        else
        {
            //Split the dirty word into multiple random string segments.
            string output = string.Empty;

            if (filterMode == FilterMode.BleepSymbols)
            {
                //If the chatfilter got placed in an inactive gameobject, the char list will be kept empty.
                if (!bleepStringInit)
                {
                    InitializeBleepString();
                }

                // Copies chunks of at most 15 symbols, each from a random offset; a 20-char word
                // gets 15, then 5.
                int restCount = input.Length;
                int fillCount = 15;
                int restStart;

                bool looping = true;
                while (looping)
                {
                    if (restCount < fillCount)
                    {
                        fillCount = restCount;
                        looping = false;
                    }
                    // Random.Range excludes its max, so restStart plus fillCount stays within the
                    // 100 chars.
                    restStart = Random.Range(0, bleepString.Length - fillCount);
                    output += bleepString.Substring(restStart, fillCount);
                    restCount -= fillCount;
                }
            }
            else
            {
                //Officially make sure the filter mode char is properly set.
                if (filterMode == FilterMode.Asterisk)
                {
                    // Asterisk always forces '*'; SingleChar uses whatever replacementChar holds.
                    replacementChar = '*';
                }

                //Now use the replacement char with the exact amount of characters to complete the replacement.
                output += ExtendChar(replacementChar, input.Length);
            }

            return output;

        }
    }

    //Generates or re-generates a filter tree from the word bank list.
    public void GenerateTree()
    {
        // Replaces the old tree; call again after changing the word list or the stretch and
        // leetspeak flags.
        myFilterTree = new ChatFilter_Tree.Tree();
        for (int i = 0; i < dirtyWordList.Count; i++)
        {
            // Empty entries are skipped because AddString needs at least one char.
            if (dirtyWordList[i] != string.Empty)
            {
                myFilterTree.AddFilter(dirtyWordList[i]);
            }
        }

        if (stretchedLanguage)
        {
            // Each letter node links to itself on its own char, so "cat" also matches "caaat".
            // Root and end-marker nodes hold '\0' and are skipped.
            for (int i = 0; i < myFilterTree.allNodes.Count; i++)
            {
                if (myFilterTree.allNodes[i].myChar != '\0')
                {
                    // No parentTree is passed, so allNodes does not grow while these loops run.
                    myFilterTree.allNodes[i].AddNodeSpecifiedValues(myFilterTree.allNodes[i], myFilterTree.allNodes[i].myChar);
                }
            }
        }

        if (leetSpeak)
        {
            ChatFilter_Tree.Node newNode;
            for (int i = 0; i < myFilterTree.allNodes.Count; i++)
            {
                for (int j = 0; j < leetSpeakDictionary.Length; j++)
                {
                    // Index 0 is the symbol; for "@a", every link on 'a' gains a parallel link on
                    // '@' to the same node.
                    for (int k = 1; k < leetSpeakDictionary[j].Length; k++)
                    {
                        newNode = myFilterTree.allNodes[i].FindNode(leetSpeakDictionary[j][k]);
                        if (newNode != null)
                        {
                            myFilterTree.allNodes[i].AddNodeSpecifiedValues(newNode, leetSpeakDictionary[j][0]);
                        }
                    }
                }
            }
        }
        else
        {
            ChatFilter_Tree.Node newNode;
            for (int i = 0; i < myFilterTree.allNodes.Count; i++)
            {
                newNode = myFilterTree.allNodes[i].FindNode('_');
                if (newNode != null)
                {
                    // Without leetspeak, a '_' in a listed word still matches a space in the
                    // input.
                    myFilterTree.allNodes[i].AddNodeSpecifiedValues(newNode, ' ');
                }
            }
        }
    }

    /// <summary>
    /// Shared by FilterString and the Apply methods: set by replacements, read at the end of
    /// FilterString.
    /// </summary>
    private bool dirtyWordFound;
    [HideInInspector]
    public string textAreaInput = string.Empty;

    //Fills a new string with one type of character.
    private string ExtendChar(char input, int length)
    {
        // Zero or negative lengths give an empty string.
        if (length < 1)
        {
            return string.Empty;
        }

        char[] charArray = new char[length];
        for (int i = 0; i < charArray.Length; i++)
        {
            charArray[i] = input;
        }

        return new string(charArray);
    }

    //Here for the StretchWord filter mode.
    private void FindStretchVars()
    {
        // Nothing to do when already parsed for this exact stretchWord.
        if (filterMode != FilterMode.StretchWord || recordedStretchWord == stretchWord)
        {
            return;
        }

        // Only the last '*' counts: "a*b*c" gives head "a*b", repeated char 'b' and tail "c".
        int stretchGuidePos = stretchWord.LastIndexOf('*');
        if (stretchGuidePos == -1)
        {
            Debug.LogWarning("ChatFilter using FilterMode.StretchWord found no carat '*'. Reverting to using 'blee*p'.");
            stretchWord = "blee*p";
            // The recursion ends, since the fallback has its '*' at position 4.
            FindStretchVars();
        }
        else if (stretchGuidePos == 0)
        {
            Debug.LogWarning("ChatFilter using badly formatted FilterMode.StretchWord. A char must precede the carat '*'. Reverting to using 'blee*p'.");
            stretchWord = "blee*p";
            FindStretchVars();
        }
        else
        {
            recordedStretchWord = stretchWord;
            stretchChar = stretchWord[stretchGuidePos - 1];
            stretchHead = stretchWord.Substring(0, stretchGuidePos);
            stretchTail = stretchWord.Substring(stretchGuidePos + 1);
            stretchConcat = stretchHead + stretchTail;
        }
    }

    //Our bleep string initializer.
    private void InitializeBleepString()
    {
        // Builds 100 symbols with no two neighbours equal, so bleeps never show runs like "##".
        int charChunkLength = 100;
        bleepString = string.Empty;
        char[] uncensoredSymbols = { '!', '@', '#', '$', '%', '*' };

        bleepString = uncensoredSymbols[Random.Range(0, uncensoredSymbols.Length)].ToString();
        for (int i = 1; i < charChunkLength; i++)
        {
            //Add a new char randomly.
            bleepString += uncensoredSymbols[Random.Range(0, uncensoredSymbols.Length)].ToString();

            //If the new char isn't unique, delete it and try this iteration again.
            if (bleepString[i] == bleepString[i - 1])
            {
                // Drops the repeat and steps i back so the loop retries the same position.
                bleepString = bleepString.Substring(0, i);
                i--;
            }
        }

        bleepStringInit = true;
    }

    //This string contains leetspeak replacements for various things.
    //The first character of each entry is the symbol that may be found in the input; the following characters are the letters it may stand for.
    //Wherever a node links on one of those letters, the symbol is added as another link to the same node.
    private string[] leetSpeakDictionary =
        {
            "@a",   "0o",   "1l",   "2z",   "3e",   "4a",   "5s",   "6b",   "7t",   "8b",   "9g",   "!i",
            "#h",   "$s",   "%x",   "&g",   "(c",   ")d",   "*x",   "?d",   "[c",   "]j",   "^a",   "{c",
            "|l",   "¡i",   "¿j",   "¢c",   "£l",   "¥y",   "€e",   "+t",   "<c",   "§s",   "©c",   "®r",
            "°o",   "µu",   "¶p",   "†t",   "ëe",   "ƒf",   "ßb",   "○o",   "àa",   "áa",   "âa",   "ãa",
            "äa",   "çc",   "èe",   "ée",   "êe",   "ëe",   "ìi",   "íi",   "îi",   "ïi",   "òo",   "óo",
            "ôo",   "õo",   "öo",   "šs",   "ùu",   "úu",   "ûu",  "üu",    "ýy",  "žz",   "_ "  };
}
