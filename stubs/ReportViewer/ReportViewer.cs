// Stand-in for the Microsoft ReportViewer WinForms control (Microsoft.Reporting.WinForms): no RDLC rendering; the
// report shows its parameters as a line of text and each named data source as a grid below it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public ReportDataSource(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class LocalReport
    {
        private readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();

        internal readonly List<ReportParameter> Parameters = new List<ReportParameter>();

        public ReportDataSourceCollection DataSources
        {
            get { return this.dataSources; }
        }

        public string ReportEmbeddedResource { get; set; }

        /// <summary>
        /// Accepts any name and replaces an earlier parameter of that name, whereas the library's
        /// LocalReport throws for a parameter its report definition does not declare.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter parameter in parameters)
            {
                this.Parameters.RemoveAll(p => p.Name == parameter.Name);
                this.Parameters.Add(parameter);
            }
        }
    }

    public class ReportViewer : UserControl
    {
        private readonly LocalReport localReport = new LocalReport();
        private readonly Label parameterLabel = new Label();
        private readonly FlowLayoutPanel sectionPanel = new FlowLayoutPanel();

        public ReportViewer()
        {
            this.parameterLabel.Dock = DockStyle.Top;
            this.parameterLabel.AutoSize = false;
            this.parameterLabel.Height = 40;
            this.sectionPanel.Dock = DockStyle.Fill;
            this.sectionPanel.AutoScroll = true;
            this.sectionPanel.FlowDirection = FlowDirection.TopDown;
            this.sectionPanel.WrapContents = false;
            this.Controls.Add(this.sectionPanel);
            this.Controls.Add(this.parameterLabel);
        }

        public LocalReport LocalReport
        {
            get { return this.localReport; }
        }

        /// <summary>
        /// These flags are only stored, because this stub has no toolbar; in the library they show
        /// or hide the viewer's toolbar items.
        /// </summary>
        public bool ShowBackButton { get; set; }

        public bool ShowContextMenu { get; set; }

        public bool ShowCredentialPrompts { get; set; }

        public bool ShowDocumentMapButton { get; set; }

        public bool ShowFindControls { get; set; }

        public bool ShowParameterPrompts { get; set; }

        public bool ShowRefreshButton { get; set; }

        public bool ShowStopButton { get; set; }

        public void Clear()
        {
            this.parameterLabel.Text = string.Empty;
            this.sectionPanel.Controls.Clear();
        }

        /// <summary>
        /// Builds the view at once from the parameters and data sources, whereas the library
        /// renders the report definition named by ReportEmbeddedResource, which this stub never
        /// reads.
        /// </summary>
        public void RefreshReport()
        {
            this.Clear();
            this.parameterLabel.Text = string.Join("   ", this.localReport.Parameters.Select(p => p.Name + ": " + p.Value));
            foreach (string name in this.localReport.DataSources.Select(s => s.Name).Distinct())
            {
                object value = this.localReport.DataSources.Last(s => s.Name == name).Value;
                if (value == null || this.localReport.Parameters.Any(p => p.Name == "Hide" + name && p.Value == "True"))
                {
                    continue;
                }
                Label title = new Label();
                title.Text = name;
                title.AutoSize = true;
                title.Font = new Font(this.Font, FontStyle.Bold);
                DataGridView grid = new DataGridView();
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                grid.RowHeadersVisible = false;
                grid.Size = new Size(System.Math.Max(200, this.ClientSize.Width - 30), 150);
                grid.DataSource = value;
                this.sectionPanel.Controls.Add(title);
                this.sectionPanel.Controls.Add(grid);
            }
        }
    }
}
