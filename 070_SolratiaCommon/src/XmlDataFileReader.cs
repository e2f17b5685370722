/*
 * Answers simple path queries on XML held in strings without building a document. Each public
 * method wraps the text in an XmlTextReader with namespace handling off and hands it to a private
 * scanner. The scanners read forward and keep a stack of the local names of the open elements.
 * After each start tag they compare that stack with the '/'-split path, whose last segment ends up
 * on top. NodeExists and ContainsId also count the nodes read up to an element matching a second
 * content path. Passing that count and the same text to GetNodeContent replays the reads and
 * returns that element's outer XML.
 */
namespace SOLRATIA.dakota;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

/// <summary>
/// </summary>
public class XmlDataFileReader
{
    /// <summary>
    /// prüft den XML Inhalt auf Korrektheit
    /// </summary>
    /// <param name="value">XML Inhalt</param>
    /// <returns>war der Inhalt gültiges XML oder nicht</returns>
    public static bool IsXml(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        try
        {
            using (StringReader sr = new StringReader(value))
            {
                using (XmlTextReader reader = new XmlTextReader(sr))
                {
                    reader.Namespaces = false;
                    // As in Xml.IsXml, at most six nodes are read, so only the start of value is
                    // checked.
                    for (int i = 0;
                         reader.Read() && i < 5;
                         i++) { }
                }
            }

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// </summary>
    /// <param name="xmlData"></param>
    /// <param name="xmlPath"></param>
    /// <param name="attribut"></param>
    /// <returns></returns>
    public static string GetNodeAttribue(string xmlData, string xmlPath, string attribut)
    {
        // Returns null for empty data or path, when no element matches, or when the matched
        // element lacks the attribute. A self-closing element such as <n a="1"/> never matches,
        // because empty elements are skipped.
        if (string.IsNullOrWhiteSpace(xmlData) || string.IsNullOrWhiteSpace(xmlPath))
        {
            return null;
        }

        using (StringReader sr = new StringReader(xmlData))
        {
            using (XmlTextReader reader = new XmlTextReader(sr))
            {
                // Namespaces off lets prefixes such as ns:item pass without declarations;
                // GetLocalName strips them before comparing.
                reader.Namespaces = false;
                return ReadPathAttribute(reader,
                                         xmlPath,
                                         attribut);
            }
        }
    }

    /// <summary>
    /// </summary>
    /// <param name="xmlData"></param>
    /// <param name="xmlPath"></param>
    /// <returns></returns>
    public static string GetNodeText(string xmlData, string xmlPath)
    {
        if (string.IsNullOrWhiteSpace(xmlData) || string.IsNullOrWhiteSpace(xmlPath))
        {
            return null;
        }

        using (StringReader sr = new StringReader(xmlData))
        {
            using (XmlTextReader reader = new XmlTextReader(sr))
            {
                reader.Namespaces = false;
                return ReadPath(reader,
                                xmlPath);
            }
        }
    }

    /// <summary>
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="xmlPath"></param>
    /// <returns></returns>
    private static string ReadPath(XmlTextReader reader, string xmlPath)
    {
        // depth holds the level of the last start or end tag handled. Paths start at the document
        // root and have no leading slash, since "/a" splits into an empty first segment that no
        // element name matches.
        int depth = reader.Depth;
        // Building the stack from the split array pushes the segments in order, so for a/b/c the
        // top is c, just as c is on top of checkstack while inside <a><b><c>.
        Stack<string> inputstack = new Stack<string>(xmlPath.Split('/'));
        Stack<string> checkstack = new Stack<string>();

        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                // Each end tag closes the innermost open element, so its name is removed.
                checkstack.Pop();
                depth = reader.Depth;
            }
            else if (reader.NodeType == XmlNodeType.Element)
            {
                if (!reader.IsEmptyElement)
                {
                    // Only non-empty elements are pushed, because a self-closing element has no
                    // end tag that would pop it again.
                    if (checkstack.Count == 0 || reader.Depth >= depth)
                    {
                        checkstack.Push(GetLocalName(reader.LocalName));
                    }

                    depth = reader.Depth;

                    if (StacksEqual(checkstack, inputstack))
                    {
                        // ReadString returns the text up to the first child markup, trimmed at
                        // both ends. For <c> 42 </c> the result is 42, and for <c>x<d/>y</c> it is
                        // x.
                        return reader.ReadString().TrimStart().TrimEnd();
                    }
                }
            }
        }

        // Null means no element matched, which differs from the empty string returned for a
        // matched element with no text.
        return null;
    }

    /// <summary>
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="xmlPath"></param>
    /// <param name="attribut"></param>
    /// <returns></returns>
    private static string ReadPathAttribute(XmlTextReader reader, string xmlPath, string attribut)
    {
        int depth = reader.Depth;
        Stack<string> inputstack = new Stack<string>(xmlPath.Split('/'));
        Stack<string> checkstack = new Stack<string>();

        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                checkstack.Pop();
                depth = reader.Depth;
            }
            else if (reader.NodeType == XmlNodeType.Element)
            {
                if (!reader.IsEmptyElement)
                {
                    if (checkstack.Count == 0 || reader.Depth >= depth)
                    {
                        checkstack.Push(GetLocalName(reader.LocalName));
                    }

                    depth = reader.Depth;

                    if (StacksEqual(checkstack, inputstack))
                    {
                        // The first matching element decides; GetAttribute gives null when that
                        // element has no attribute of this name.
                        return reader.GetAttribute(attribut);
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// </summary>
    /// <param name="xmlData"></param>
    /// <param name="xmlPath"></param>
    /// <param name="countNode"></param>
    /// <returns></returns>
    public static bool NodeExists(string xmlData, string xmlPath, string contentPath, out int countNode)
    {
        countNode = 0;

        if (string.IsNullOrWhiteSpace(xmlData) || string.IsNullOrWhiteSpace(xmlPath))
        {
            return false;
        }

        string result;

        using (StringReader sr = new StringReader(xmlData))
        {
            using (XmlTextReader reader = new XmlTextReader(sr))
            {
                reader.Namespaces = false;
                // XmlException from malformed data propagates out of this method, unlike in
                // ContainsId.
                result =
                    ReadFirstPath(reader,
                                  xmlPath, contentPath, out countNode);
            }
        }

        // True once an element at xmlPath is found, even if its text is empty; countNode then
        // holds the position of the first contentPath element, ready for GetNodeContent.
        return result != null;
    }

    /// <summary>
    /// </summary>
    /// <param name="id"></param>
    /// <param name="xmlData"></param>
    /// <param name="xmlPath"></param>
    /// <returns></returns>
    public static bool ContainsId(string id, string xmlData, string xmlPath, string contentPath,
                                  out int countNode)
    {
        countNode = 0;

        // xmlData is not checked here. Empty or malformed text reaches the scanner, which returns
        // false; null makes StringReader throw ArgumentNullException.
        if (string.IsNullOrWhiteSpace(id)
            || string.IsNullOrWhiteSpace(xmlPath))
        {
            return false;
        }

        using (StringReader sr = new StringReader(xmlData))
        {
            using (XmlTextReader reader = new XmlTextReader(sr))
            {
                reader.Namespaces = false;

                return ReadPathById(id,
                                    reader,
                                    xmlPath,
                                    contentPath,
                                    out countNode);
            }
        }
    }

    /// <summary>
    /// </summary>
    /// <param name="id"></param>
    /// <param name="reader"></param>
    /// <param name="xmlPath"></param>
    /// <param name="contentNode"></param>
    /// <returns></returns>
    private static bool ReadPathById(string id, XmlTextReader reader, string xmlPath, string contentPath,
                                     out int contentNode)
    {
        int depth = reader.Depth;
        int countNode = 0;
        contentNode = 0;


        Stack<string> checkstack = new Stack<string>();
        Stack<string> inputContentstack = new Stack<string>(contentPath.Split('/'));
        Stack<string> inputstack = new Stack<string>(xmlPath.Split('/'));

        // Malformed XML ends the scan with false instead of an exception, and contentNode keeps
        // any position found so far.
        try
        {
            while (reader.Read())
            {
                // Every node read is counted, of whatever type, so the count lines up with the
                // plain Read calls that ReadContent replays.
                countNode++;

                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    checkstack.Pop();
                    depth = reader.Depth;
                }
                else if (reader.NodeType == XmlNodeType.Element)
                {
                    if (!reader.IsEmptyElement)
                    {
                        if (checkstack.Count == 0 || reader.Depth >= depth)
                        {
                            checkstack.Push(GetLocalName(reader.LocalName));
                        }

                        if (StacksEqual(checkstack,
                                        inputContentstack))
                        {
                            // Remembers the position of the latest contentPath element, which is
                            // the record that encloses an id element found later.
                            contentNode = countNode;
                        }

                        depth = reader.Depth;

                        if (StacksEqual(checkstack,
                                        inputstack))
                        {
                            // ReadString leaves the reader on the id element's end tag, and the
                            // loop's next Read moves past it unseen. The name is therefore popped
                            // here to keep checkstack balanced.
                            checkstack.Pop();
                            string serial =
                                reader.ReadString().TrimStart()
                                      .TrimEnd();

                            // Adds the two reads that ReadString made, the text node and the end
                            // tag, so later positions stay correct for an id element holding a
                            // single text node.
                            countNode += 2;

                            // Ordinal, case-sensitive comparison with the trimmed text. Example:
                            // for <r><item><id>7</id></item></r>, contentPath r/item, xmlPath
                            // r/item/id and id 7, item is the second node read, so contentNode is
                            // 2 and the method returns true.
                            if (string.Compare(serial,
                                               id,
                                               StringComparison.Ordinal)
                                == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        catch (XmlException) { }

        return false;
    }

    /// <summary>
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="xmlPath"></param>
    /// <param name="countNode"></param>
    /// <returns></returns>
    private static string ReadFirstPath(XmlTextReader reader, string xmlPath, string contentPath, out int countNode)
    {
        int depth = reader.Depth;
        countNode = 0;
        // first becomes true at the first contentPath match. countNode counts the reads up to and
        // including that node, then stops growing.
        bool first = false;

        Stack<string> checkstack = new Stack<string>();
        Stack<string> inputContentstack = new Stack<string>(contentPath.Split('/'));
        Stack<string> inputstack = new Stack<string>(xmlPath.Split('/'));

        while (reader.Read())
        {
            if (!first)
            {
                countNode++;
            }

            if (reader.NodeType == XmlNodeType.EndElement)
            {
                checkstack.Pop();
                depth = reader.Depth;
            }
            else if (reader.NodeType == XmlNodeType.Element)
            {
                if (!reader.IsEmptyElement)
                {
                    if (checkstack.Count == 0 || reader.Depth >= depth)
                    {
                        checkstack.Push(GetLocalName(reader.LocalName));
                    }

                    if (StacksEqual(checkstack,
                                    inputContentstack))
                    {
                        first = true;
                    }

                    depth = reader.Depth;

                    if (StacksEqual(checkstack,
                                    inputstack))
                    {
                        // The first xmlPath match ends the scan, whether or not it lies inside the
                        // counted contentPath element.
                        checkstack.Pop();
                        return reader.ReadString().TrimStart().TrimEnd();
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// </summary>
    /// <param name="xmlData"></param>
    /// <param name="countNode"></param>
    /// <returns></returns>
    public static string GetNodeContent(string xmlData, int countNode)
    {
        // A countNode of 0 means no content element was found, so nothing is read.
        if (string.IsNullOrWhiteSpace(xmlData) || countNode == 0)
        {
            return null;
        }

        using (StringReader sr = new StringReader(xmlData))
        {
            using (XmlTextReader reader = new XmlTextReader(sr))
            {
                reader.Namespaces = false;
                return ReadContent(reader, countNode);
            }
        }
    }

    /// <summary>
    /// </summary>
    /// <param name="xmlReader"></param>
    /// <param name="countNode"></param>
    /// <returns></returns>
    private static string ReadContent(XmlTextReader xmlReader, int countNode)
    {
        // Replays countNode plain reads on a fresh reader over the same text, landing on the node
        // the scanner counted. In the ContainsId example, two reads land on <item>, and the result
        // is <item><id>7</id></item>.
        for (int i = 0;
             i < countNode;
             i++) { xmlReader.Read(); }

        // A count past the end leaves the reader at EOF, which gives null.
        return !xmlReader.EOF
                   ? xmlReader.ReadOuterXml()
                   : null;
    }

    /// <summary>
    /// </summary>
    /// <param name="xmlNodeName"></param>
    /// <returns></returns>
    private static string GetLocalName(string xmlNodeName)
    {
        // Example: xs:item gives item. A name that starts with ':' or ends right after the colon
        // is returned unchanged.
        int pos = xmlNodeName.IndexOf(":", StringComparison.Ordinal);
        int length = pos + 1;

        return pos > 0 && xmlNodeName.Length > length
                   ? xmlNodeName.Substring(length)
                   : xmlNodeName;
    }

    /// <summary>
    /// </summary>
    /// <param name="stack1"></param>
    /// <param name="stack2"></param>
    /// <returns></returns>
    private static bool StacksEqual(Stack<string> stack1, Stack<string> stack2)
    {
        // Count and top element serve as quick rejects. ToArray lists both stacks top first, so
        // the loop compares names from innermost to outermost with ordinal, case-sensitive
        // equality.
        if (stack1.Count != stack2.Count)
        {
            return false;
        }

        if (stack1.Peek() != stack2.Peek())
        {
            return false;
        }

        string[] arr1 = stack1.ToArray();
        string[] arr2 = stack2.ToArray();

        for (int i = 0,
                 cnt = arr1.Length;
             i < cnt;
             i++)
        {
            if (arr1[i] != arr2[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// </summary>
    /// <param name="xmlData"></param>
    public static void TryParseXml(string xmlData)
    {
        // The parsed document is discarded, so the method either returns or throws, with
        // XmlException for malformed text.
        XDocument.Parse(xmlData);
    }
}
