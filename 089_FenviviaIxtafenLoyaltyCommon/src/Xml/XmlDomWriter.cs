using System;
using System.Collections.Generic;
using System.Xml;

namespace Fenvivia.Ixtafen.Loyalty.Common.Xml
{
    /// <summary>
    ///     Class to help facilitate the building and writing of DOM-structured
    ///     xml text strings.
    /// </summary>
    public class XmlDomWriter : XmlDocument
    {
        /// <summary>
        /// The node that new elements are appended to. It stays fixed while an anchor is active.
        /// </summary>
        private XmlNode _currentNode;
        /// <summary>
        /// The node most recently created or found. Attribute overloads that take no node write to
        /// this node.
        /// </summary>
        private XmlNode _lastNode;
        /// <summary>
        /// The bottom entry is always the root element, so a count above 1 means an anchor is
        /// active.
        /// </summary>
        private Stack<XmlNode> _anchorStack;

        /// <summary>
        ///     Gets or sets the current node.
        /// </summary>
        /// <value>The current node.</value>
        public XmlNode CurrentNode
        {
            get
            {
                return _currentNode;
            }
            set
            {
                // _lastNode is always updated, but _currentNode moves only when no anchor is
                // active. Elements added while anchored therefore all go under the anchor node.
                _lastNode = value;
                if (!IsAnchored())
                {
                    _currentNode = value;
                }
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="XmlDomWriter" /> class.
        /// </summary>
        /// <param name="topLevelElementName">Name of the top level element.</param>
        public XmlDomWriter(string topLevelElementName)
        {
            _currentNode = AppendChild(CreateElement(topLevelElementName));
            _lastNode = _currentNode;
            _anchorStack = new Stack<XmlNode>();
            // The root is pushed as a sentinel so that UnAnchor can never pop past it.
            _anchorStack.Push(_currentNode);
        }

        /// <summary>
        ///     Determines if the current node is in an anchored position.
        /// </summary>
        /// <returns>
        ///     True if current node is anchored otherwise False.
        /// </returns>
        private bool IsAnchored()
        {
            return (_anchorStack.Count > 1);
        }

        /// <summary>
        ///     Anchors the at current node.
        /// </summary>
        public void Anchor(XmlNode anchorNode)
        {
            // The node that was current before the anchor is saved, so UnAnchor can return to it.
            // Anchors can be nested.
            _anchorStack.Push(_currentNode);
            _currentNode = anchorNode;
        }

        /// <summary>
        ///     Returns the current node to the last anchored location.
        /// </summary>
        public void UnAnchor()
        {
            // When only the sentinel is left, nothing happens. Extra UnAnchor calls are harmless.
            if (IsAnchored())
            {
                _currentNode = _anchorStack.Pop();
            }
        }

        /// <summary>
        ///     Add an attribute to the given node.
        /// </summary>
        /// <param name="node">The node to add the attribute to</param>
        /// <param name="attributeName">Attribute node name.</param>
        /// <param name="attributeValue">Attribute node value.</param>
        public void AddAttribute(ref XmlNode node, string attributeName, string attributeValue)
        {
            // The attribute is created by the node's own document, so node may belong to a
            // different XmlDocument.
            XmlAttribute xa = node.OwnerDocument.CreateAttribute(attributeName);
            xa.Value = attributeValue;
            node.Attributes.Append(xa);
        }

        /// <summary>
        ///     Add an attribute to the last node accessed. IE: the node modified.
        /// </summary>
        /// <param name="attributeName">Attribute node name.</param>
        /// <param name="attributeValue">Attribute node value.</param>
        public void AddAttribute(string attributeName, string attributeValue)
        {
            XmlAttribute xa = CreateAttribute(attributeName);
            xa.Value = attributeValue;
            // Before any element is added or searched, _lastNode is the root element.
            _lastNode.Attributes.Append(xa);
        }

        /// <summary>
        ///     Add an attribute to the last node accessed. IE: the node modified.
        /// </summary>
        /// <param name="attributeName">Attribute node name.</param>
        /// <param name="attributeValue">Attribute node value.</param>
        public void AddAttribute(string attributeName, int attributeValue)
        {
            XmlAttribute xa = CreateAttribute(attributeName);
            xa.Value = attributeValue.ToString();
            _lastNode.Attributes.Append(xa);
        }

        /// <summary>
        ///     Search for a specified single node.
        /// </summary>
        /// <param name="searchPath">XPath for the node to find.</param>
        /// <returns>
        ///     The requested node.
        /// </returns>
        public XmlNode SearchSingleNode(string searchPath)
        {
            // Returns null when nothing matches. In that case the current node stays where it was.
            XmlNode docNode = this.SelectSingleNode(searchPath);
            if (docNode != null) CurrentNode = docNode;
            return docNode;
        }

        /// <summary>
        ///     Add an element to the main document and set it to
        ///     the current node.
        /// </summary>
        /// <param name="elementName">Name of the element</param>.
        /// <param name="elementText">Value of the elements text component.</param>
        /// <returns>
        ///     Reference to the added element.
        /// </returns>
        public XmlElement AddElement(string elementName, string elementText)
        {
            XmlElement newElement = CreateElement(elementName);
            XmlText newText = CreateTextNode(elementText);
            newElement.AppendChild(newText);
            // The new element is appended to the current node first, and only then does it become
            // current. Repeated calls nest each element inside the previous one.
            CurrentNode.AppendChild(newElement);
            CurrentNode = newElement;
            return newElement;
        }

        /// <summary>
        ///     Add an element to the given node and set it to
        ///     the current node.
        /// </summary>
        /// <param name="node">Node to add the element to.</param>
        /// <param name="elementName">Name of the element</param>.
        /// <returns>
        ///     Reference to the added element.
        /// </returns>
        public XmlElement AddElement(XmlNode node, string elementName)
        {
            XmlElement newElement = CreateElement(elementName);
            // This overload appends to the node given, not to CurrentNode, but it still moves
            // CurrentNode to the new element.
            node.AppendChild(newElement);
            CurrentNode = newElement;
            return newElement;

        }

        /// <summary>
        ///     Add an element to the main document and set it to
        ///     the current node.
        /// </summary>
        /// <param name="elementName">Name of the element</param>.
        /// <returns>
        ///     Reference to the added element.
        /// </returns>
        public XmlElement AddElement(string elementName)
        {
            XmlElement newElement = CreateElement(elementName);
            CurrentNode.AppendChild(newElement);
            CurrentNode = newElement;
            return newElement;
        }

        /// <summary>
        ///     Returns the document's inner xml
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return InnerXml;
        }
    }
}
