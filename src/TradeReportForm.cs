/*
 * Builds a five-section trading report for the current trader in a local ReportViewer. The user
 * picks a start date, an end date and five check boxes in the top panel, and the query button runs
 * OnQueryClick. OnQueryClick validates the input, fills each section by issuing an HTTP GET and
 * parsing a pipe-delimited reply into a cached DataTable, binds each table to a named
 * ReportDataSource, and then sets report parameters and refreshes the viewer. Failures in every
 * step are caught and appended to a log file through WriteLog, so the form never throws to its
 * caller.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Microsoft.Reporting.WinForms;
using System.IO;
using MOMS.Comm.Common;

public sealed class TradeReportForm : Form
{
    /// <summary>
    /// Owner form, read only for its TraderId, which keys every HTTP query and the report header.
    /// </summary>
    private MainForm mainForm;
    /// <summary>
    /// Cached per-section tables, created lazily by the matching GetSectionNTable method and reused
    /// across queries; only their rows are cleared and refilled.
    /// </summary>
    private DataTable section1Table;
    private DataTable section4Table;
    private DataTable section5Table;
    private DataTable section3Table;
    private DataTable section2Table;
    /// <summary>
    /// Five check boxes, all checked at design time and by OnResetClick; ValidateInput needs at
    /// least one checked, and SetVisibilityParameters passes each one's negated state to the
    /// report.
    /// </summary>
    private CheckBox cbChuChang;
    private CheckBox cbTiaoXie;
    private CheckBox cbZhengLi;
    private CheckBox cbWuYou;
    private Button ebhRefresh;
    private Label lblDate2;
    private Label lblDate21;
    private Button ebhQueryReport;
    private SplitContainer splitContainer1;
    private CheckBox cbzhiquan;
    private ReportViewer reportViewer1;
    private DateTimePicker dtp2End;
    private DateTimePicker dtp1Start;
    /// <summary>
    /// Designer container disposed in Dispose; it stays null unless a designer component registers
    /// with it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Sets both pickers to the day before AppConfig.CurrentDate and registers five placeholder
    /// data sources with null values under the same names that the LoadSection methods later bind.
    /// Any failure in the setup is logged instead of thrown, so the form still opens with whatever
    /// setup finished.
    /// </summary>
    public TradeReportForm(MainForm mainForm)
    {
        this.InitializeComponent();
        this.mainForm = mainForm;
        try
        {
            this.dtp1Start.Value = AppConfig.CurrentDate.AddDays(-1.0);
            this.dtp2End.Value = AppConfig.CurrentDate.AddDays(-1.0);
            this.dtp1Start.Format = DateTimePickerFormat.Custom;
            this.dtp2End.Format = DateTimePickerFormat.Custom;
            // Both pickers share one custom format, and OnQueryClick reuses that same format
            // string to produce the dates sent to the server.
            this.dtp1Start.CustomFormat = this.dtp2End.CustomFormat = StringTable.Get(2108515973);
            ReportDataSource source1 = new ReportDataSource();
            ReportDataSource source2 = new ReportDataSource();
            ReportDataSource source3 = new ReportDataSource();
            ReportDataSource source4 = new ReportDataSource();
            ReportDataSource source5 = new ReportDataSource();
            this.reportViewer1.Dock = DockStyle.Fill;
            source1.Name = StringTable.Get(2108507477);
            source1.Value = null;
            source2.Name = StringTable.Get(2108507507);
            source2.Value = null;
            source3.Name = StringTable.Get(2108507413);
            source3.Value = null;
            source4.Name = StringTable.Get(2108507444);
            source4.Value = null;
            source5.Name = StringTable.Get(2108507603);
            source5.Value = null;
            this.reportViewer1.LocalReport.DataSources.Add(source1);
            this.reportViewer1.LocalReport.DataSources.Add(source2);
            this.reportViewer1.LocalReport.DataSources.Add(source3);
            this.reportViewer1.LocalReport.DataSources.Add(source4);
            this.reportViewer1.LocalReport.DataSources.Add(source5);
            // The report layout is loaded from an embedded resource, so its data source and
            // parameter names must match the strings used in this class.
            this.reportViewer1.LocalReport.ReportEmbeddedResource = StringTable.Get(2108507634);
            this.reportViewer1.Name = StringTable.Get(2108507578);
            // Hides the viewer toolbar pieces and its parameter prompts; the form supplies all
            // parameters in code.
            this.reportViewer1.ShowBackButton = false;
            this.reportViewer1.ShowContextMenu = false;
            this.reportViewer1.ShowCredentialPrompts = false;
            this.reportViewer1.ShowDocumentMapButton = false;
            this.reportViewer1.ShowFindControls = false;
            this.reportViewer1.ShowParameterPrompts = false;
            this.reportViewer1.ShowRefreshButton = false;
            this.reportViewer1.ShowStopButton = false;
            this.reportViewer1.TabIndex = 1;
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108507564) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Builds one report parameter from a start and end text. Both non-empty uses the two-value
    /// format, only start uses the one-value format, and an empty start gives an empty string
    /// whatever the end is. Every call in this class passes two empty strings, so each named filter
    /// parameter is reset to empty.
    /// </summary>
    private void SetFilterParameter(string startText, string endText, string parameterName)
    {
        try
        {
            string text = string.Empty;
            if (!string.IsNullOrEmpty(startText))
            {
                if (!string.IsNullOrEmpty(endText))
                {
                    text = string.Format(StringTable.Get(2108507213), startText, endText);
                }
                else
                {
                    text = string.Format(StringTable.Get(2108507236), startText);
                }
            }
            // SetParameters throws if the report has no parameter with this name; the catch logs
            // it and leaves earlier parameters as they are.
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(parameterName, text)
            });
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108507145) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Fills the report header: trader id, one parameter set to empty, the two pickers' displayed
    /// text, and two parameters that share the same table string. The calls run in sequence inside
    /// one try, so a failure stops every later one.
    /// </summary>
    private void SetHeaderParameters()
    {
        try
        {
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507182), this.mainForm.TraderId)
            });
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507168), string.Empty)
            });
            // Uses the picker's displayed Text, formatted by the custom format, not the
            // reformatted query dates.
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507344), this.dtp1Start.Text)
            });
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507328), this.dtp2End.Text)
            });
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507378), StringTable.Get(2108507294))
            });
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507282), StringTable.Get(2108507294))
            });
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108507317) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Passes each check box to the report as the string form of its negated state: a checked box
    /// sends "False" and an unchecked box sends "True". OnQueryClick calls this after the data
    /// sources are bound and before the refresh.
    /// </summary>
    private void SetVisibilityParameters()
    {
        try
        {
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507994), System.Convert.ToString(!this.cbWuYou.Checked))
            });
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507970), System.Convert.ToString(!this.cbZhengLi.Checked))
            });
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108508014), System.Convert.ToString(!this.cbTiaoXie.Checked))
            });
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507927), System.Convert.ToString(!this.cbChuChang.Checked))
            });
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter[]
            {
                new ReportParameter(StringTable.Get(2108507904), System.Convert.ToString(!this.cbzhiquan.Checked))
            });
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108507945) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Returns the cached section 1 table, building its thirteen-column schema when the field is
    /// null or has no columns. The RowNo column and the other columns without a type become string
    /// columns, and the money and price columns are decimal. Column order must match the value
    /// order in LoadSection1's Rows.Add call.
    /// </summary>
    private DataTable GetSection1Table()
    {
        if (this.section1Table == null || this.section1Table.Columns.Count <= 0)
        {
            this.section1Table = new DataTable();
            this.section1Table.Columns.Add(ColumnNames.RowNo);
            this.section1Table.Columns.Add(ColumnNames.Section1TicketId);
            this.section1Table.Columns.Add(ColumnNames.Section1Symbol);
            this.section1Table.Columns.Add(ColumnNames.Section1Side);
            this.section1Table.Columns.Add(ColumnNames.Section1Lots, typeof(decimal));
            this.section1Table.Columns.Add(ColumnNames.Section1OpenPrice, typeof(decimal));
            this.section1Table.Columns.Add(ColumnNames.Section1ClosePrice, typeof(decimal));
            this.section1Table.Columns.Add(ColumnNames.Section1Commission, typeof(decimal));
            this.section1Table.Columns.Add(ColumnNames.Section1Swap, typeof(decimal));
            this.section1Table.Columns.Add(ColumnNames.Section1CloseTime);
            this.section1Table.Columns.Add(ColumnNames.Section1Profit, typeof(decimal));
            this.section1Table.Columns.Add(ColumnNames.Section1Comment);
            this.section1Table.Columns.Add(ColumnNames.Section1OrderType);
        }
        return this.section1Table;
    }

    /// <summary>
    /// Same lazy schema pattern for section 4: seven columns, and only the amount is decimal.
    /// </summary>
    private DataTable GetSection4Table()
    {
        if (this.section4Table == null || this.section4Table.Columns.Count <= 0)
        {
            this.section4Table = new DataTable();
            this.section4Table.Columns.Add(ColumnNames.RowNo);
            this.section4Table.Columns.Add(ColumnNames.Section4Time);
            this.section4Table.Columns.Add(ColumnNames.Section4Type);
            this.section4Table.Columns.Add(ColumnNames.Section4Amount, typeof(decimal));
            this.section4Table.Columns.Add(ColumnNames.Section4Comment);
            this.section4Table.Columns.Add(ColumnNames.Section4Operator);
            this.section4Table.Columns.Add(ColumnNames.Section4Status);
        }
        return this.section4Table;
    }

    /// <summary>
    /// Same lazy schema pattern for section 5. The balance column has no type, so LoadSection5
    /// stores it as raw text, while the other seven figures are decimal.
    /// </summary>
    private DataTable GetSection5Table()
    {
        if (this.section5Table == null || this.section5Table.Columns.Count <= 0)
        {
            this.section5Table = new DataTable();
            this.section5Table.Columns.Add(ColumnNames.RowNo);
            this.section5Table.Columns.Add(ColumnNames.Section5Balance);
            this.section5Table.Columns.Add(ColumnNames.Section5Deposit, typeof(decimal));
            this.section5Table.Columns.Add(ColumnNames.Section5Withdrawal, typeof(decimal));
            this.section5Table.Columns.Add(ColumnNames.Section5ClosedPL, typeof(decimal));
            this.section5Table.Columns.Add(ColumnNames.Section5FloatingPL, typeof(decimal));
            this.section5Table.Columns.Add(ColumnNames.Section5Commission, typeof(decimal));
            this.section5Table.Columns.Add(ColumnNames.Section5Margin, typeof(decimal));
            this.section5Table.Columns.Add(ColumnNames.Section5Equity, typeof(decimal));
        }
        return this.section5Table;
    }

    /// <summary>
    /// Same lazy schema pattern for section 3: thirteen columns in the order LoadSection3 adds
    /// values.
    /// </summary>
    private DataTable GetSection3Table()
    {
        if (this.section3Table == null || this.section3Table.Columns.Count <= 0)
        {
            this.section3Table = new DataTable();
            this.section3Table.Columns.Add(ColumnNames.RowNo);
            this.section3Table.Columns.Add(ColumnNames.Section3TicketId);
            this.section3Table.Columns.Add(ColumnNames.Section3Lots, typeof(decimal));
            this.section3Table.Columns.Add(ColumnNames.Section3OpenPrice, typeof(decimal));
            this.section3Table.Columns.Add(ColumnNames.Section3MarketPrice, typeof(decimal));
            this.section3Table.Columns.Add(ColumnNames.Section3SL, typeof(decimal));
            this.section3Table.Columns.Add(ColumnNames.Section3TP, typeof(decimal));
            this.section3Table.Columns.Add(ColumnNames.Section3Symbol);
            this.section3Table.Columns.Add(ColumnNames.Section3Margin, typeof(decimal));
            this.section3Table.Columns.Add(ColumnNames.Section3PL, typeof(decimal));
            this.section3Table.Columns.Add(ColumnNames.Section3Side);
            this.section3Table.Columns.Add(ColumnNames.Section3OpenTime);
            this.section3Table.Columns.Add(ColumnNames.Section3OrderType);
        }
        return this.section3Table;
    }

    /// <summary>
    /// Same lazy schema pattern for section 2. Here the open time is the seventh column, although
    /// LoadSection2 reads it from the first field of each line.
    /// </summary>
    private DataTable GetSection2Table()
    {
        if (this.section2Table == null || this.section2Table.Columns.Count <= 0)
        {
            this.section2Table = new DataTable();
            this.section2Table.Columns.Add(ColumnNames.RowNo);
            this.section2Table.Columns.Add(ColumnNames.Section2TicketId);
            this.section2Table.Columns.Add(ColumnNames.Section2Symbol);
            this.section2Table.Columns.Add(ColumnNames.Section2Lots, typeof(decimal));
            this.section2Table.Columns.Add(ColumnNames.Section2Price, typeof(decimal));
            this.section2Table.Columns.Add(ColumnNames.Section2Margin, typeof(decimal));
            this.section2Table.Columns.Add(ColumnNames.Section2OpenTime);
            this.section2Table.Columns.Add(ColumnNames.Section2OrderType);
        }
        return this.section2Table;
    }

    /// <summary>
    /// Converts text to decimal through double.TryParse, so unparseable text gives zero. A double
    /// too large for decimal makes Convert.ToDecimal throw; the catch logs it and still returns
    /// zero.
    /// </summary>
    public static decimal ParseDecimal(string text)
    {
        decimal result = decimal.Zero;
        try
        {
            double number = 0.0;
            if (double.TryParse(text, out number))
            {
                result = System.Convert.ToDecimal(number);
            }
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108508115) + ex.Message, StringTable.Get(2108507225));
        }
        return result;
    }

    /// <summary>
    /// Fills section 1 from the shared trade report URL with selector 2 and binds the table under
    /// the first placeholder name. GetSection1Table must run first because the loop writes to the
    /// section1Table field directly.
    /// </summary>
    private void LoadSection1(string startDate, string endDate)
    {
        try
        {
            this.GetSection1Table().Rows.Clear();
            string response = string.Empty;
            // A failed request is swallowed and the response stays empty, so the section is bound
            // with no rows instead of aborting the whole query.
            try
            {
                response = new HttpRequester().Get(string.Format(QueryTemplates.TradeReportUrl, new object[]
                {
                    AppConfig.SiteId,
                    this.mainForm.TraderId,
                    2,
                    startDate,
                    endDate
                }));
            }
            catch (Exception)
            {
            }
            // Parses only when a pipe appears after position 0. An empty reply, a reply with no
            // pipe, or one whose first pipe is at position 0 is treated as having no rows.
            if (response.IndexOf('|') > 0)
            {
                string[] lines = response.Split(new string[]
                {
                    StringTable.Get(2108552590)
                }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length > 0)
                {
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Fields are read by fixed position, so a line with fewer than twelve
                        // fields throws. The outer catch then logs it, and the data source for
                        // this section is not added.
                        string[] fields = lines[i].Split('|');
                        string ticketId = fields[0];
                        string symbol = fields[1];
                        string side = fields[2];
                        // An empty numeric field becomes zero, while non-numeric text makes
                        // decimal.Parse throw, with the same result as a short line.
                        decimal lots = (fields[3] == string.Empty) ? decimal.Zero : decimal.Parse(fields[3]);
                        decimal openPrice = (fields[4] == string.Empty) ? decimal.Zero : decimal.Parse(fields[4]);
                        decimal closePrice = (fields[5] == string.Empty) ? decimal.Zero : decimal.Parse(fields[5]);
                        decimal commission = (fields[6] == string.Empty) ? decimal.Zero : decimal.Parse(fields[6]);
                        decimal swap = (fields[7] == string.Empty) ? decimal.Zero : decimal.Parse(fields[7]);
                        string closeTime = fields[8];
                        decimal profit = (fields[9] == string.Empty) ? decimal.Zero : decimal.Parse(fields[9]);
                        string comment = fields[10];
                        OrderType orderType = (OrderType)int.Parse(fields[11]);
                        // The row number is 1-based and counts the split lines, including any that
                        // an earlier exception stopped from adding.
                        this.section1Table.Rows.Add(new object[]
                        {
                            i + 1,
                            ticketId,
                            symbol,
                            side,
                            lots,
                            openPrice,
                            closePrice,
                            commission,
                            swap,
                            closeTime,
                            profit,
                            comment,
                            orderType
                        });
                    }
                }
            }
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource(StringTable.Get(2108507477), this.GetSection1Table()));
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108508157) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Fills section 2 the same way with selector 3 and eight fields per line, and binds it under
    /// the second placeholder name.
    /// </summary>
    private void LoadSection2(string startDate, string endDate)
    {
        try
        {
            this.GetSection2Table().Rows.Clear();
            string response = string.Empty;
            try
            {
                response = new HttpRequester().Get(string.Format(QueryTemplates.TradeReportUrl, new object[]
                {
                    AppConfig.SiteId,
                    this.mainForm.TraderId,
                    3,
                    startDate,
                    endDate
                }));
            }
            catch (Exception)
            {
            }
            if (response.IndexOf('|') > 0)
            {
                string[] lines = response.Split(new string[]
                {
                    StringTable.Get(2108552590)
                }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length > 0)
                {
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string[] fields = lines[i].Split('|');
                        string openTime = fields[0];
                        string ticketId = fields[1];
                        string symbol = fields[2];
                        decimal lots = (fields[3] == string.Empty) ? decimal.Zero : decimal.Parse(fields[3]);
                        decimal price = (fields[4] == string.Empty) ? decimal.Zero : decimal.Parse(fields[4]);
                        decimal margin = (fields[5] == string.Empty) ? decimal.Zero : decimal.Parse(fields[5]);
                        OrderType orderType = (OrderType)int.Parse(fields[6]);
                        this.section2Table.Rows.Add(new object[]
                        {
                            i + 1,
                            ticketId,
                            symbol,
                            lots,
                            price,
                            margin,
                            openTime,
                            orderType
                        });
                    }
                }
            }
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource(StringTable.Get(2108507507), this.GetSection2Table()));
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108508130) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Fills section 3 with selector 1. Unlike the other sections, lots, the three prices, stop
    /// loss and take profit are parsed without the empty check, so an empty value there throws. The
    /// outer catch then keeps the rows added so far but skips binding the table.
    /// </summary>
    private void LoadSection3(string startDate, string endDate)
    {
        try
        {
            this.GetSection3Table().Rows.Clear();
            string response = string.Empty;
            try
            {
                response = new HttpRequester().Get(string.Format(QueryTemplates.TradeReportUrl, new object[]
                {
                    AppConfig.SiteId,
                    this.mainForm.TraderId,
                    1,
                    startDate,
                    endDate
                }));
            }
            catch (Exception)
            {
            }
            if (response.IndexOf('|') > 0)
            {
                string[] lines = response.Split(new string[]
                {
                    StringTable.Get(2108552590)
                }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length > 0)
                {
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string[] fields = lines[i].Split('|');
                        string ticketId = fields[0];
                        decimal lots = decimal.Parse(fields[1]);
                        decimal openPrice = decimal.Parse(fields[2]);
                        decimal marketPrice = decimal.Parse(fields[3]);
                        decimal stopLoss = decimal.Parse(fields[4]);
                        decimal takeProfit = decimal.Parse(fields[5]);
                        string symbol = fields[6];
                        decimal margin = (fields[7] == string.Empty) ? decimal.Zero : decimal.Parse(fields[7]);
                        decimal profitLoss = (fields[8] == string.Empty) ? decimal.Zero : decimal.Parse(fields[8]);
                        string side = fields[9];
                        string openTime = fields[10];
                        OrderType orderType = (OrderType)int.Parse(fields[11]);
                        this.GetSection3Table().Rows.Add(new object[]
                        {
                            i + 1,
                            ticketId,
                            lots,
                            openPrice,
                            marketPrice,
                            stopLoss,
                            takeProfit,
                            symbol,
                            margin,
                            profitLoss,
                            side,
                            openTime,
                            orderType
                        });
                    }
                }
            }
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource(StringTable.Get(2108507413), this.GetSection3Table()));
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108508043) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Fills section 4 from its own URL template, which takes no numeric selector. Each line has
    /// six fields, and only the amount is numeric.
    /// </summary>
    private void LoadSection4(string startDate, string endDate)
    {
        try
        {
            this.GetSection4Table().Rows.Clear();
            string response = string.Empty;
            try
            {
                response = new HttpRequester().Get(string.Format(QueryTemplates.Section4ReportUrl, AppConfig.SiteId, this.mainForm.TraderId, startDate, endDate));
            }
            catch (Exception)
            {
            }
            if (response.IndexOf('|') > 0)
            {
                string[] lines = response.Split(new string[]
                {
                    StringTable.Get(2108552590)
                }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length > 0)
                {
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string[] fields = lines[i].Split('|');
                        string time = fields[0];
                        string type = fields[1];
                        decimal amount = (fields[2] == string.Empty) ? decimal.Zero : decimal.Parse(fields[2]);
                        string comment = fields[3];
                        string operatorName = fields[4];
                        string status = fields[5];
                        this.section4Table.Rows.Add(new object[]
                        {
                            i + 1,
                            time,
                            type,
                            amount,
                            comment,
                            operatorName,
                            status
                        });
                    }
                }
            }
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource(StringTable.Get(2108507444), this.GetSection4Table()));
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108508081) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Fills section 5 from its own URL template with eight fields per line. Balance is kept as
    /// text, and the seven other figures become decimal, with empty fields giving zero.
    /// </summary>
    private void LoadSection5(string startDate, string endDate)
    {
        try
        {
            this.GetSection5Table().Rows.Clear();
            string response = string.Empty;
            try
            {
                response = new HttpRequester().Get(string.Format(QueryTemplates.Section5ReportUrl, AppConfig.SiteId, this.mainForm.TraderId, startDate, endDate));
            }
            catch (Exception)
            {
            }
            if (response.IndexOf('|') > 0)
            {
                string[] lines = response.Split(new string[]
                {
                    StringTable.Get(2108552590)
                }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length > 0)
                {
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string[] fields = lines[i].Split('|');
                        string balance = fields[0];
                        decimal deposit = (fields[1] == string.Empty) ? decimal.Zero : decimal.Parse(fields[1]);
                        decimal withdrawal = (fields[2] == string.Empty) ? decimal.Zero : decimal.Parse(fields[2]);
                        decimal closedProfitLoss = (fields[3] == string.Empty) ? decimal.Zero : decimal.Parse(fields[3]);
                        decimal floatingProfitLoss = (fields[4] == string.Empty) ? decimal.Zero : decimal.Parse(fields[4]);
                        decimal commission = (fields[5] == string.Empty) ? decimal.Zero : decimal.Parse(fields[5]);
                        decimal margin = (fields[6] == string.Empty) ? decimal.Zero : decimal.Parse(fields[6]);
                        decimal equity = (fields[7] == string.Empty) ? decimal.Zero : decimal.Parse(fields[7]);
                        this.section5Table.Rows.Add(new object[]
                        {
                            i + 1,
                            balance,
                            deposit,
                            withdrawal,
                            closedProfitLoss,
                            floatingProfitLoss,
                            commission,
                            margin,
                            equity
                        });
                    }
                }
            }
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource(StringTable.Get(2108507603), this.GetSection5Table()));
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108507735) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Checks the filters in a fixed order and shows a warning for the first one that fails: start
    /// after end, no check box checked, a span over 30 days, then an end after
    /// AppConfig.CurrentDate. The comparisons use the full DateTime values of the pickers.
    /// </summary>
    private bool ValidateInput()
    {
        if (this.dtp1Start.Value > this.dtp2End.Value)
        {
            MessageBox.Show(StringTable.Get(2108507773), StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }
        if (!this.cbWuYou.Checked && !this.cbZhengLi.Checked && !this.cbTiaoXie.Checked && !this.cbChuChang.Checked && !this.cbzhiquan.Checked)
        {
            MessageBox.Show(StringTable.Get(2108507676), StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }
        // Allows up to 30 days between the dates: a start of day 1 with an end of day 31 passes
        // because day 1 + 30 equals day 31, while an end of day 32 fails.
        if (this.dtp1Start.Value.AddDays(30.0) < this.dtp2End.Value)
        {
            MessageBox.Show(StringTable.Get(2108507649), StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }
        if (this.dtp2End.Value > AppConfig.CurrentDate)
        {
            MessageBox.Show(StringTable.Get(2108507680), StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs a query. The viewer and its data sources are cleared before validation, so a rejected
    /// query leaves an empty viewer instead of the previous report. The steps run in order: reset
    /// filters, load all five sections, set visibility and header parameters, then refresh.
    /// </summary>
    private void OnQueryClick(object sender, EventArgs e)
    {
        try
        {
            this.reportViewer1.Clear();
            // Clearing the data sources here keeps each LoadSection call from adding a second
            // source under a name that is already bound.
            this.reportViewer1.LocalReport.DataSources.Clear();
            if (this.ValidateInput())
            {
                // Round-trips the picker text through DateTime to produce the date strings sent in
                // every query URL, using the same custom format as the pickers.
                DateTime dateTime = Convert.ToDateTime(this.dtp1Start.Text);
                string startDate = dateTime.ToString(StringTable.Get(2108515973));
                dateTime = Convert.ToDateTime(this.dtp2End.Text);
                string endDate = dateTime.ToString(StringTable.Get(2108515973));
                this.SetFilterParameter(string.Empty, string.Empty, StringTable.Get(2108507841));
                this.SetFilterParameter(string.Empty, string.Empty, StringTable.Get(2108507885));
                this.SetFilterParameter(string.Empty, string.Empty, StringTable.Get(2108507805));
                this.SetFilterParameter(string.Empty, string.Empty, StringTable.Get(2108507786));
                this.SetFilterParameter(string.Empty, string.Empty, StringTable.Get(2108507831));
                this.LoadSection1(startDate, endDate);
                this.LoadSection2(startDate, endDate);
                this.LoadSection3(startDate, endDate);
                this.LoadSection4(startDate, endDate);
                this.LoadSection5(startDate, endDate);
                // Parameters are set after the data sources are bound, and the refresh comes last,
                // so the report renders with both the data and the parameters.
                this.SetVisibilityParameters();
                this.SetHeaderParameters();
                this.reportViewer1.Focus();
                this.reportViewer1.RefreshReport();
            }
        }
        catch (Exception ex)
        {
            WriteLog(DateTime.Now.ToString() + StringTable.Get(2108504390) + ex.Message, StringTable.Get(2108507225));
        }
    }

    /// <summary>
    /// Restores the constructor's defaults: both dates to the day before AppConfig.CurrentDate and
    /// all five check boxes checked. It does not run a new query.
    /// </summary>
    private void OnResetClick(object sender, EventArgs e)
    {
        this.dtp1Start.Value = AppConfig.CurrentDate.AddDays(-1.0);
        this.dtp2End.Value = AppConfig.CurrentDate.AddDays(-1.0);
        this.cbWuYou.Checked = true;
        this.cbZhengLi.Checked = true;
        this.cbTiaoXie.Checked = true;
        this.cbChuChang.Checked = true;
        this.cbzhiquan.Checked = true;
    }

    /// <summary>
    /// Appends one line to a log file in the application's startup folder, built from the startup
    /// path, a table string, the given name and a table suffix. Each call opens and closes the
    /// file, and any I/O error is swallowed so that logging can never raise.
    /// </summary>
    private static void WriteLog(string message, string fileName)
    {
        try
        {
            StreamWriter streamWriter = File.AppendText(Application.StartupPath + StringTable.Get(2108548179) + fileName + StringTable.Get(2108540891));
            streamWriter.WriteLine(message);
            streamWriter.Close();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Disposes the designer container when called from Dispose(), then the base form and its child
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout: a horizontal split container with a fixed 83-pixel top panel that holds
    /// the date pickers, the five check boxes (all starting checked) and the two buttons, and a
    /// bottom panel filled by the report viewer. It also wires the query button to OnQueryClick and
    /// the reset button to OnResetClick.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(TradeReportForm));
        this.cbChuChang = new CheckBox();
        this.cbTiaoXie = new CheckBox();
        this.cbZhengLi = new CheckBox();
        this.cbWuYou = new CheckBox();
        this.ebhRefresh = new Button();
        this.lblDate2 = new Label();
        this.lblDate21 = new Label();
        this.ebhQueryReport = new Button();
        this.splitContainer1 = new SplitContainer();
        this.dtp2End = new DateTimePicker();
        this.dtp1Start = new DateTimePicker();
        this.cbzhiquan = new CheckBox();
        this.reportViewer1 = new ReportViewer();
        ((System.ComponentModel.ISupportInitialize)this.splitContainer1).BeginInit();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        base.SuspendLayout();
        this.cbChuChang.AutoSize = true;
        this.cbChuChang.Checked = true;
        this.cbChuChang.CheckState = CheckState.Checked;
        this.cbChuChang.Location = new System.Drawing.Point(354, 54);
        this.cbChuChang.Name = StringTable.Get(2108504431);
        this.cbChuChang.Size = new System.Drawing.Size(72, 16);
        this.cbChuChang.TabIndex = 10;
        this.cbChuChang.Text = StringTable.Get(2108504348);
        this.cbChuChang.UseVisualStyleBackColor = true;
        this.cbTiaoXie.AutoSize = true;
        this.cbTiaoXie.Checked = true;
        this.cbTiaoXie.CheckState = CheckState.Checked;
        this.cbTiaoXie.Location = new System.Drawing.Point(241, 54);
        this.cbTiaoXie.Name = StringTable.Get(2108504333);
        this.cbTiaoXie.Size = new System.Drawing.Size(72, 16);
        this.cbTiaoXie.TabIndex = 9;
        this.cbTiaoXie.Text = StringTable.Get(2108504378);
        this.cbTiaoXie.UseVisualStyleBackColor = true;
        this.cbZhengLi.AutoSize = true;
        this.cbZhengLi.Checked = true;
        this.cbZhengLi.CheckState = CheckState.Checked;
        this.cbZhengLi.Location = new System.Drawing.Point(139, 54);
        this.cbZhengLi.Name = StringTable.Get(2108504363);
        this.cbZhengLi.Size = new System.Drawing.Size(72, 16);
        this.cbZhengLi.TabIndex = 8;
        this.cbZhengLi.Text = StringTable.Get(2108504539);
        this.cbZhengLi.UseVisualStyleBackColor = true;
        this.cbWuYou.AutoSize = true;
        this.cbWuYou.Checked = true;
        this.cbWuYou.CheckState = CheckState.Checked;
        this.cbWuYou.Location = new System.Drawing.Point(45, 54);
        this.cbWuYou.Name = StringTable.Get(2108504524);
        this.cbWuYou.Size = new System.Drawing.Size(72, 16);
        this.cbWuYou.TabIndex = 7;
        this.cbWuYou.Text = StringTable.Get(2108504568);
        this.cbWuYou.UseVisualStyleBackColor = true;
        this.ebhRefresh.Location = new System.Drawing.Point(590, 50);
        this.ebhRefresh.Name = StringTable.Get(2108509319);
        this.ebhRefresh.Size = new System.Drawing.Size(75, 23);
        this.ebhRefresh.TabIndex = 6;
        this.ebhRefresh.Text = StringTable.Get(2108509367);
        this.ebhRefresh.UseVisualStyleBackColor = true;
        this.ebhRefresh.Click += new EventHandler(this.OnResetClick);
        this.lblDate2.AutoSize = true;
        this.lblDate2.Location = new System.Drawing.Point(299, 19);
        this.lblDate2.Name = StringTable.Get(2108523345);
        this.lblDate2.Size = new System.Drawing.Size(53, 12);
        this.lblDate2.TabIndex = 5;
        this.lblDate2.Text = StringTable.Get(2108504553);
        this.lblDate21.AutoSize = true;
        this.lblDate21.Location = new System.Drawing.Point(43, 22);
        this.lblDate21.Name = StringTable.Get(2108522628);
        this.lblDate21.Size = new System.Drawing.Size(53, 12);
        this.lblDate21.TabIndex = 4;
        this.lblDate21.Text = StringTable.Get(2108504474);
        this.ebhQueryReport.Location = new System.Drawing.Point(590, 10);
        this.ebhQueryReport.Name = StringTable.Get(2108504459);
        this.ebhQueryReport.Size = new System.Drawing.Size(75, 23);
        this.ebhQueryReport.TabIndex = 1;
        this.ebhQueryReport.Text = StringTable.Get(2108509330);
        this.ebhQueryReport.UseVisualStyleBackColor = true;
        this.ebhQueryReport.Click += new EventHandler(this.OnQueryClick);
        this.splitContainer1.Dock = DockStyle.Fill;
        this.splitContainer1.FixedPanel = FixedPanel.Panel1;
        this.splitContainer1.Location = new System.Drawing.Point(0, 0);
        this.splitContainer1.Name = StringTable.Get(2108519413);
        this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
        this.splitContainer1.Panel1.Controls.Add(this.dtp2End);
        this.splitContainer1.Panel1.Controls.Add(this.dtp1Start);
        this.splitContainer1.Panel1.Controls.Add(this.cbzhiquan);
        this.splitContainer1.Panel1.Controls.Add(this.cbChuChang);
        this.splitContainer1.Panel1.Controls.Add(this.cbTiaoXie);
        this.splitContainer1.Panel1.Controls.Add(this.cbZhengLi);
        this.splitContainer1.Panel1.Controls.Add(this.cbWuYou);
        this.splitContainer1.Panel1.Controls.Add(this.ebhRefresh);
        this.splitContainer1.Panel1.Controls.Add(this.lblDate2);
        this.splitContainer1.Panel1.Controls.Add(this.lblDate21);
        this.splitContainer1.Panel1.Controls.Add(this.ebhQueryReport);
        this.splitContainer1.Panel2.Controls.Add(this.reportViewer1);
        this.splitContainer1.Size = new System.Drawing.Size(784, 561);
        this.splitContainer1.SplitterDistance = 83;
        this.splitContainer1.TabIndex = 5;
        this.dtp2End.Location = new System.Drawing.Point(368, 13);
        this.dtp2End.Name = StringTable.Get(2108504508);
        this.dtp2End.Size = new System.Drawing.Size(153, 21);
        this.dtp2End.TabIndex = 13;
        this.dtp1Start.Location = new System.Drawing.Point(103, 16);
        this.dtp1Start.Name = StringTable.Get(2108504495);
        this.dtp1Start.Size = new System.Drawing.Size(162, 21);
        this.dtp1Start.TabIndex = 12;
        this.cbzhiquan.AutoSize = true;
        this.cbzhiquan.Checked = true;
        this.cbzhiquan.CheckState = CheckState.Checked;
        this.cbzhiquan.Location = new System.Drawing.Point(449, 54);
        this.cbzhiquan.Name = StringTable.Get(2108504480);
        this.cbzhiquan.Size = new System.Drawing.Size(72, 16);
        this.cbzhiquan.TabIndex = 11;
        this.cbzhiquan.Text = StringTable.Get(2108504141);
        this.cbzhiquan.UseVisualStyleBackColor = true;
        this.reportViewer1.Dock = DockStyle.Fill;
        this.reportViewer1.Location = new System.Drawing.Point(0, 0);
        this.reportViewer1.Name = StringTable.Get(2108507578);
        this.reportViewer1.Size = new System.Drawing.Size(784, 474);
        this.reportViewer1.TabIndex = 0;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(784, 561);
        base.Controls.Add(this.splitContainer1);
        this.Icon = ((System.Drawing.Icon)componentResourceManager.GetObject(StringTable.Get(2108553700)));
        base.Name = StringTable.Get(2108504190);
        base.StartPosition = FormStartPosition.CenterScreen;
        this.Text = StringTable.Get(2108504173);
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel1.PerformLayout();
        this.splitContainer1.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.splitContainer1).EndInit();
        this.splitContainer1.ResumeLayout(false);
        base.ResumeLayout(false);
    }
}
