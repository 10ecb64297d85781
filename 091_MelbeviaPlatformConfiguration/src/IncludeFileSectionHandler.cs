/*
 * Config section handler that reads the section's Path attribute, loads that file as XML, and
 * returns the file's root element in place of the section. Before reading, it changes the
 * process's current directory to the folder of the entry assembly, or of this assembly if there is
 * no entry assembly. As a result, a relative Path is resolved against that folder. Only a selected
 * set of exception types is caught and rethrown with the section XML in the message.
 */
using System;
using System.Configuration;
using System.Xml;
using System.IO;
using System.Reflection;

namespace Melbevia.Platform.Configuration
{
	public class IncludeFileSectionHandler : IConfigurationSectionHandler
	{
		private const string PATH_ATTRIBUTE_NAME = "Path";
		
		public IncludeFileSectionHandler()
		{
		}

		public object Create(object parent, object configContext, XmlNode section)
		{
			XmlNode rootNode = null;
			
			try 
			{
				// With no Path attribute the handler returns null.
				XmlAttribute pathAtt = section.Attributes[PATH_ATTRIBUTE_NAME];
				if (pathAtt != null)
				{
					string includePath = pathAtt.InnerXml;
					if(includePath != null)
					{
						string entryAsmLocation = String.Empty;
						// GetEntryAssembly can return null, for example when the process was
						// started from unmanaged code.
						Assembly entryAssembly = Assembly.GetEntryAssembly();
						if(entryAssembly != null)
						{
							entryAsmLocation = entryAssembly.Location;
						}
						else
						{
							Assembly executingAssembly = Assembly.GetExecutingAssembly();
							if(executingAssembly != null)
							{
								entryAsmLocation = executingAssembly.Location;
							}
						}
						
						// This changes the current directory for the whole process, and the change
						// remains after the handler returns. An empty location makes this line
						// throw an ArgumentException, which is wrapped below.
						Environment.CurrentDirectory = Path.GetDirectoryName(entryAsmLocation);
						
					
						string doc = string.Empty;
						
						using(StreamReader sr = File.OpenText(includePath))
						{
							doc = sr.ReadToEnd();
						}
						
						XmlDocument xmlDoc = new XmlDocument();
						// A null resolver stops external resources referenced by the file from
						// being fetched.
						xmlDoc.XmlResolver = null;
						xmlDoc.LoadXml(doc);
						
						rootNode = xmlDoc.DocumentElement;
					}
				}
			} 
			catch (XmlException ex)
			{
				// Each of these handlers keeps the original exception type and adds it as the
				// inner exception. Other exception types pass through unchanged.
				throw new XmlException(string.Format("IncludeFileSectionHandler.Create: Error parsing config section: {0}", section.OuterXml), ex);
			}
			catch (IOException ex)
			{
				throw new IOException(string.Format("IncludeFileSectionHandler.Create: IO exception processing config section: {0}", section.OuterXml), ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				throw new UnauthorizedAccessException(string.Format("IncludeFileSectionHandler.Create: UnauthorizedAccessException exception processing config section: {0}", section.OuterXml), ex);
			}
			catch (ArgumentException ex)
			{
				throw new ArgumentException(string.Format("IncludeFileSectionHandler.Create: ArgumentException exception processing config section: {0}", section.OuterXml), ex);
			}
			catch (NotSupportedException ex)
			{
				throw new NotSupportedException(string.Format("IncludeFileSectionHandler.Create: NotSupportedException exception processing config section: {0}", section.OuterXml), ex);
			}
			
			
			return rootNode;
		}
	}
}
