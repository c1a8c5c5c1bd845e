/*
 * Restores an AvalonDock layout from a config file in the executable's directory. Before that, it
 * keeps a copy of the layout the DockingManager already has, which LoadDefaultLayout can restore
 * later. The private LoadLayout deserializes layout bytes, and its serializer callback picks out
 * three tool panes by ContentId and stores them in properties. After the layout loads, the same
 * bytes are read again as XML. The first element with ContentId "Document" gives a FilePath, which
 * sets the inherited Path before the inherited Load is called. LoadLayout(dockManager) must run
 * before LoadDefaultLayout, because the default copy is only taken there.
 */
using System;
using System.IO;
using System.Windows;
using System.Reflection;
using UriListViewModel;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Layout.Serialization;

namespace ConverterSizePlus
{
    /// <summary>
    /// Path, Load, ErrorDialog and RaisePropertyChanged all come from this base class.
    /// </summary>
    public class MainWindowViewModel : UriListViewModel.UriListViewModel
    {
        // MainWindowDefault.config用
        private byte[] m_defaultLayout;

        // MainWindow.config用
        private LayoutAnchorable m_ToolAnalysis;
        private LayoutAnchorable m_ToolSelect;
        private LayoutAnchorable m_ToolGraph;

        public LayoutAnchorable ToolAnalysis
        {
            get { return m_ToolAnalysis; }
            set
            {
                if (m_ToolAnalysis == value)
                    return;
                m_ToolAnalysis = value;
                // The notification name is the pane's ContentId, not the property name. The two
                // match only because the deserializer callback assigns the pane whose ContentId
                // equals this property's name.
                RaisePropertyChanged(value.ContentId);
            }
        }

        public LayoutAnchorable ToolSelect
        {
            get { return m_ToolSelect; }
            set 
            { 
                if(m_ToolSelect == value)
                    return;
                m_ToolSelect = value;
                RaisePropertyChanged(value.ContentId);
            }
        }

        public LayoutAnchorable ToolGraph
        {
            get { return m_ToolGraph; }
            set 
            { 
                if(m_ToolGraph == value)
                    return;
                m_ToolGraph = value;
                RaisePropertyChanged(value.ContentId);
            }
        }

        public void LoadDefaultLayout(DockingManager dockManager)
        {
            // m_defaultLayout stays null until LoadLayout(dockManager) has run. In that case new
            // MemoryStream(null) throws inside the private overload's try, so the error goes to
            // ErrorDialog and nothing changes.
            this.LoadLayout(dockManager, m_defaultLayout);
        }

        public void LoadLayout(DockingManager dockManager)
        {
            // デフォルトのレイアウト情報をメモリに保存しておく
            using (var stream = new MemoryStream())
            {
                // Serializing before the file is read captures the layout as built, before any
                // saved layout replaces it.
                var serializer = new XmlLayoutSerializer(dockManager);
                serializer.Serialize(stream);
                m_defaultLayout = stream.ToArray();
            }

            // 設定ファイルの読み出し
            // 設定ファイル名はConverterSizePlus.vshost.AvalonDock.configにすること
            byte[] bytes;
            try
            {
                // Only FileNotFoundException is caught below, so other file or path exceptions
                // propagate to the caller.
                bytes = File.ReadAllBytes(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ConverterSizePlus.vshost.AvalonDock.config");
            }
            catch (FileNotFoundException e)
            {
                // The current layout is kept and no document is loaded.
                MessageBox.Show(e.Message);
                return;
            }

            // レイアウトの反映
            if (!this.LoadLayout(dockManager, bytes))
            {
                // ErrorDialog has already shown the exception, and this second message follows.
                // The document step is skipped.
                MessageBox.Show("LoadLayOut Error !!");
                return;
            }

            // ドキュメントファイルの読み出し
            // 設定ファイル上でのタグ名やAttribute名はDocument.csと合わせる
            using (var stream = new MemoryStream(bytes))
            {
                var doc = new System.Xml.XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while the config is
                // parsed.
                doc.XmlResolver = null;
                doc.Load(stream);
                // This matches any element whose ContentId attribute equals "Document". Only the
                // first match is used.
                var nodes = doc.SelectNodes("//*[@ContentId=\"Document\"]");
                if (nodes.Count > 0)
                {
                    foreach (System.Xml.XmlAttribute attr in nodes[0].Attributes)
                    {
                        if (attr.Name == "FilePath")
                        {
                            // The loop stops at the first FilePath attribute. If none is found,
                            // Path and Load are left alone.
                            this.Path = attr.Value;
                            this.Load();

                            break;
                        }
                    }
                }
            }
        }

        private bool LoadLayout(DockingManager dockManager, byte[] bytes, EventHandler<LayoutSerializationCallbackEventArgs> callback = null)
        {
            var serializer = new XmlLayoutSerializer(dockManager);
            // The serializer calls this for each restored content. Casts assume those three
            // ContentIds belong to anchorables; a failed cast is thrown inside Deserialize and
            // reaches the catch below.
            serializer.LayoutSerializationCallback += (o, e) =>
            {
                if (e.Model.ContentId == "ToolAnalysis")
                {
                    this.ToolAnalysis = (LayoutAnchorable)e.Model;
                }
                else if (e.Model.ContentId == "ToolSelect")
                {
                    this.ToolSelect = (LayoutAnchorable)e.Model;
                }
                else if (e.Model.ContentId == "ToolGraph")
                {
                    this.ToolGraph = (LayoutAnchorable)e.Model;
                }
            };
            // An extra callback runs after the capture handler. Both calls in this class pass only
            // two arguments.
            if (callback != null)
                serializer.LayoutSerializationCallback += callback;

            try
            {
                using (var stream = new MemoryStream(bytes))
                {
                    serializer.Deserialize(stream);
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failure during deserialization is reported, and false makes the public
                // LoadLayout show its own message and stop.
                this.ErrorDialog(e);
                return false;
            }
        }

        public void SaveLayout(DockingManager dockManager)
        {
        }
    }
}
