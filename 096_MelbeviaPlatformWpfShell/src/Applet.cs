namespace Melbevia.Platform.WpfShell
{
  using System.Windows;
	using Melbevia.Platform.Collections;
 
	#region public class Applet
	/// <summary>
	/// Implementation of <see cref="IApplet"/>.
	/// </summary>
  public class Applet : System.Windows.Controls.UserControl, IApplet
  {
    private IShell m_Shell;
    private IAppletContext m_AppletContext;
    private bool m_UnsavedChanges;
    private ParameterList m_Parameters;
    private bool m_HasOwnWindow = false;
		private string m_FeatureId = string.Empty;
    
    public Applet()
		{
    }

		#region public virtual void Startup(IShell shell, IAppletContext appletContext)
		/// <summary>
    /// Sets internal member variables and implements <see cref="Melbevia.Platform.WpfShell.IApplet.Startup"/>.
    /// </summary>
    /// <param name="shell">The system shell.</param>
    /// <param name="appletContext">The Applet context.</param>
    public virtual void Startup(IShell shell, IAppletContext appletContext)
    {
      // Store the values in the variables.
      m_Shell = shell;
      m_AppletContext = appletContext;
    }
    #endregion

    public virtual void OnAppletShown(bool firstTime)
    {
    }
    
    public virtual bool OnAppletHidden(bool appletClosing)
    {
      // A hosted applet closes its own window only when the applet is closing and it was marked as
      // having its own window.
      if(appletClosing && HasOwnWindow)
      {
        // Uses the window that hosts the applet.
        Window parentWindow = Window.GetWindow(this);
        if(parentWindow != null)
        {
          parentWindow.Close();
        }
      }
      // Always returns true, so the base never refuses being hidden.
      return true;
    }
    
    /// <summary>
    /// Gets or sets the parameters.
    /// </summary>
    /// <value>See <see cref="Melbevia.Platform.WpfShell.IApplet.Parameters"/>.</value>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual ParameterList Parameters
    {
      get
      {
        // Created on first read, so Parameters never returns null unless set to null.
        if (m_Parameters == null)
        {
          m_Parameters = new ParameterList();
        }

        return m_Parameters;
      }
      set {m_Parameters = value;}
    }
    
    /// <summary>
    /// Gets or sets the feature id.
    /// </summary>
    /// <value>See <see cref="Melbevia.Platform.WpfShell.IApplet.FeatureId"/>.</value>
    public virtual string FeatureId
    {
			get { return m_FeatureId; }
      set{ m_FeatureId = value; }
    }
    
    /// <summary>
    /// Gets or sets task description.
    /// </summary>
    /// <value>See <see cref="Melbevia.Platform.WpfShell.IApplet.TaskDescription"/>.</value>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual string TaskDescription
    {
      get
			{
				// Always empty here; applets that need a task description override this.
				return string.Empty;
			}
    }
    
    /// <summary>
    /// Indicates whether applet has own window or is to be hosted
    /// as a user control.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    [System.ComponentModel.Browsable(false)]
    public virtual bool HasOwnWindow
    {
      get{return m_HasOwnWindow;}
      set{m_HasOwnWindow = value;}
    }
    
    protected virtual IShell Shell
    {
      get{return m_Shell;}
    }
    
    protected virtual IAppletContext AppletContext
    {
      get{return m_AppletContext;}
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Applet"/> has unsaved changes.
    /// </summary>
    /// <value><c>true</c> if has unsaved changes; otherwise, <c>false</c>.</value>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual bool HasUnsavedChanges
    {
      get
      {
        return m_UnsavedChanges;
      }
      set
      {
        m_UnsavedChanges = value;
      }
    }

    public virtual void CloseParentWindow()
    {
      Window thisWindow = null;
      DependencyObject ancestor = System.Windows.LogicalTreeHelper.GetParent(this);
      
      // Keeps walking to the root, so the outermost Window found in the logical tree is closed,
      // not the nearest one.
      while(ancestor != null)
      {
        if(ancestor is Window)
        {
          thisWindow = ancestor as Window;
        }
        
        ancestor = System.Windows.LogicalTreeHelper.GetParent(ancestor);
      }
      
      if(thisWindow != null)
      {
        thisWindow.Close();
      }
    }

    public virtual Window GetParentWindow()
    {
      Window thisWindow = null;
      DependencyObject ancestor = LogicalTreeHelper.GetParent(this);

      // Stops at the nearest Window, unlike CloseParentWindow; returns null when the applet is not
      // in a window.
      while (ancestor != null)
      {
        if (ancestor is Window)
        {
          thisWindow = ancestor as Window;
          break;
        }

        ancestor = LogicalTreeHelper.GetParent(ancestor);
      }

      return thisWindow;
    }
  }
	#endregion
}
