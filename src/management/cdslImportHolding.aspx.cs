/*
 * Imports a CDSL holding file and reruns the holding calculation when the import falls in a billed
 * month. BtnSave_Click saves the upload under SaveCSV. Names not starting with 11DPM are converted
 * from tilde-separated records to a comma-separated .csv under SaveCSVsql, with the holding time
 * taken from the 06 record, while 11DPM files are copied there unchanged. If checkHolding finds
 * that time among existing holdings, the client hii() script runs and Button1_Click later calls
 * insert with status 1; otherwise insert runs at once with status 0. insert calls
 * SP_Import_CdslHolding, reports the counts, checks billing and deletes the working files.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Text;


public partial class management_cdslImportHolding : System.Web.UI.Page
{
    
    /// <summary>
    /// Parallel arrays of procedure parameter names, type codes and values, five slots each;
    /// checkHolding and insert refill them after ClearArray.
    /// </summary>
    public string[] InputName = new string[5];
    public string[] InputType = new string[5];
    public string[] InputValue = new string[5];
    /// <summary>
    /// Collects the converted .csv text; the field is new on every request, so each upload starts
    /// empty.
    /// </summary>
    StringBuilder FileContent = new StringBuilder();
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    /// <summary>
    /// SaveCSVsql path of the upload before any .csv extension change; 11DPM files are copied here
    /// and insert sends it as FilePath.
    /// </summary>
    string p2 { get { return (string)ViewState["p2"]; } set { ViewState["p2"] = value; } }
    string strOriginalSourcePath;
    string strOriginalServerPath;
    string[] lineSplit;
    /// <summary>
    /// The 01 record sets dpId and boId, which prefix every following 04 line; before any 01 they
    /// are null and add nothing to the line.
    /// </summary>
    string boId;
    string dpId;
    // The file waits in these (and p2) between the upload and the answer to "Import it again?" (Button1).
    string path { get { return (string)ViewState["path"]; } set { ViewState["path"] = value; } }
    string path1 { get { return (string)ViewState["path1"]; } set { ViewState["path1"] = value; } }
    string FileName { get { return (string)ViewState["FileName"]; } set { ViewState["FileName"] = value; } }
    /// <summary>
    /// Holding time read from the 06 record in the form yyyy-MM-dd HH:mm:ss.000, or empty when
    /// there is none or the file is 11DPM.
    /// </summary>
    string s { get { return (string)ViewState["s"]; } set { ViewState["s"] = value; } }

    #region Page_Events_Handler

    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string XMLPath = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(XMLPath);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
    }
    #endregion   
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string HoldingPath;
            path = string.Empty;
            path1 = string.Empty;
            FileName = string.Empty;
            s = string.Empty;
            
            // Resolves the client-supplied name against the server's current directory; for 11DPM
            // files insert sends p2 instead, so this value is only carried along as path.
            string tempPath = Path.GetFullPath(OFDSelectFile.PostedFile.FileName); 
            
           
            FileName = Path.GetFileName(OFDSelectFile.PostedFile.FileName);

            path1 = Path.Combine(ConfigurationManager.AppSettings["SaveCSV"], FileName);
           

            OFDSelectFile.SaveAs(MapPath(path1));
           
            FileInfo fileinfo = new FileInfo(MapPath(path1));
            string filepath = fileinfo.ToString();

            path = Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);
            p2 = path;

            // PadRight(5) keeps Substring from throwing on short names: "ab.t" becomes "AB.T ",
            // which differs from 11DPM.
            string imp = FileName.PadRight(5).Substring(0, 5).ToUpper();
            if (imp != "11DPM")
            {
                // Converted output goes beside p2 with a .csv extension, so holding.txt under
                // SaveCSVsql becomes holding.csv.
                path = (System.IO.Path.ChangeExtension(path, ".csv"));
            }

            if (imp != "11DPM")
            {
                StreamReader srHoldingPath = new StreamReader(fileinfo.ToString());
                try
                {
                    while ((HoldingPath = srHoldingPath.ReadLine()) != null)
                    {
                        lineSplit = HoldingPath.Split('~');
                        if (lineSplit[0] == "01")
                        {
                            dpId = lineSplit[1];
                            boId = lineSplit[2];
                        }
                        else if (lineSplit[0] == "04")
                        {
                            // A 04 record yields fields 1–6 after the ids, then field 16 for 17
                            // fields, or fields 16 and 17 for 18; any other count gives fields 1–6
                            // and a trailing comma, and fewer than 7 fields throws, ending the
                            // import in the catch below.
                            if (lineSplit.Length == 17)
                            {
                                FileContent.Append(dpId + "," +
                                    boId + "," +
                                    lineSplit[1] + "," +
                                    lineSplit[2] + "," +
                                    lineSplit[3] + "," +
                                    lineSplit[4] + "," +
                                    lineSplit[5] + "," +
                                    lineSplit[6] + "," +
                                    lineSplit[16] + "\n");
                            }
                            else if (lineSplit.Length == 18)
                            {
                                FileContent.Append(dpId + "," +
                                    boId + "," +
                                    lineSplit[1] + "," +
                                    lineSplit[2] + "," +
                                    lineSplit[3] + "," +
                                    lineSplit[4] + "," +
                                    lineSplit[5] + "," +
                                    lineSplit[6] + "," +
                                    lineSplit[16] + "," +
                                    lineSplit[17] + "\n");
                            }
                            else
                            {
                                FileContent.Append(dpId + "," +
                                    boId + "," +
                                    lineSplit[1] + "," +
                                    lineSplit[2] + "," +
                                    lineSplit[3] + "," +
                                    lineSplit[4] + "," +
                                    lineSplit[5] + "," +
                                    lineSplit[6] + "," + "\n");
                            }
                        }

                        else if (lineSplit[0] == "06")
                        {
                            string[] dateParts;
                            // Field 3 is split on single spaces. Two spaces leave an empty token
                            // at index 2 and shift the rest by one, so the same four parts are
                            // then read from indexes 1, 3, 5, 4 instead of 1, 2, 4, 3.
                            dateParts = lineSplit[3].Split(' ');
                            if (dateParts[2] == "")
                            {
                                s = Convert.ToDateTime(dateParts[1] + " " + dateParts[3] + " " + dateParts[5] + " " + dateParts[4]).ToString("s") + ".000";
                            }
                            else
                            {
                                s = Convert.ToDateTime(dateParts[1] + " " + dateParts[2] + " " + dateParts[4] + " " + dateParts[3]).ToString("s") + ".000";
                            }
                            // ToString("s") gives yyyy-MM-ddTHH:mm:ss; with ".000" appended and T
                            // replaced by a space, the result is yyyy-MM-dd HH:mm:ss.000.
                            s = s.Replace("T", " ");
                        }

                    }
                    // Carriage returns left in field text become spaces, so each output row ends
                    // only in the \n added above.
                    FileContent = FileContent.Replace(Convert.ToChar(13), ' ');
                }
                finally
                {
                    srHoldingPath.Dispose();
                }

                StreamWriter sw = new StreamWriter(path);
                sw.Write(FileContent);
                sw.Close();
            }
            else
            {
                path = tempPath;
                // 11DPM files skip conversion: the upload is copied to p2 unchanged and no holding
                // time is read, so s stays empty.
                System.IO.File.Copy(filepath,p2, true);
            }
            // A result of 1 means a holding with this time already exists; the import then waits
            // for Button1 instead of running now.
            if (checkHolding(s) == 1)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='JavaScript'>hii()</script>");
            }
            else
            {
                insert(path, path1, FileName, "0", s);
            }
        }
        catch (Exception oexc)
        {
            // Any failure in reading, converting, copying or importing ends here, with the message
            // shown in importstatus.
            importstatus.Text = oexc.Message + "<br>";
            importstatus.Text += "Error importing. Please try again";
        }

    }
    public void ClearArray()
    {

        Array.Clear(InputName, 0, InputName.Length);
        Array.Clear(InputType, 0, InputType.Length);
        Array.Clear(InputValue, 0, InputValue.Length);
    }
    DataTable dt;
    /// <summary>
    /// Returns 1 when any row from cdslHoldingCheck has holdingtime equal to time, else 0; an empty
    /// time returns 0 without filtering. The # marks make DataTable.Select read the value as a date
    /// literal.
    /// </summary>
    int checkHolding(string time)
    {
        ClearArray();
        InputName[0] = "id";
        InputType[0] = "V";
        InputValue[0] = "dpprice";

        dt = SQLProcedures.SelectProcedureArr("cdslHoldingCheck", InputName, InputType, InputValue);
        int FlagTrue = 0;
        if (time != "")
        {
            DataRow[] foundHolding = dt.Select("holdingtime=#" + time + "#");
            FlagTrue = foundHolding.Length;
        }
        else
        {
            FlagTrue = 0;
        }
        if (FlagTrue > 0)
        {
            return 1;
        }
        else
        {
            return 0;
        }

    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Repeats the import with status "1", using the values stored in ViewState by the
        // BtnSave_Click that found the duplicate.
        insert(path, path1, FileName, "1", s);
    }
    private void insert(string path, string path1, string FileName, string status, string s)
    {
        // The 11DPM test is repeated on the name because this method also runs from Button1
        // without BtnSave_Click.
        string impPath = FileName.PadRight(5).Substring(0, 5).ToUpper();
        if (Session["userid"] != null)
        {

            ClearArray();
            InputName[0] = "FilePath";
            InputName[1] = "Module";
            InputName[2] = "ModifyUser";
            InputName[3] = "Status";
            InputName[4] = "time";
            InputType[0] = "V";
            InputType[1] = "V";
            InputType[2] = "V";
            InputType[3] = "V";
            InputType[4] = "V";

            if (impPath != "11DPM")
            {
                InputValue[0] = path.ToString().Trim();
            }
            else
            {
                // 11DPM files were copied unchanged to p2, so that copy is sent instead of a
                // converted .csv.
                InputValue[0] = p2;
            }
            InputValue[1] = "CdslHolding";
            InputValue[2] = Session["userid"].ToString();
            // 0 for a first import, 1 when the user confirmed importing a time that already
            // exists.
            InputValue[3] = status;
            InputValue[4] = s;
            if (s == "")
            {
                // Without a holding time, the server clock is sent, formatted by the current
                // culture.
                InputValue[4] = DateTime.Now.ToString();
            }

            dt = SQLProcedures.SelectProcedureArr("SP_Import_CdslHolding", InputName, InputType, InputValue);
            // Passes the original s, so an empty time reaches cdsl_ISBilledMonth as an empty
            // string even though the import above received the current time.
            holdingCalculation_IfImportedAfterBilling(s);

            // The procedure's first row gives inserted records in column 0, client mismatches in
            // column 1 and ISIN mismatches in column 2.
            importstatus.Text = "File " + FileName + " Successfully Updated <br>No of Record Inserted: " + dt.Rows[0][0].ToString() + "<br>No of CDSLISIN Record Mismatch: " + dt.Rows[0][2].ToString()
               + "<br>No of CDSLClients Record Mismatch: " + dt.Rows[0][1].ToString();
        }

        // Cleanup runs even when no user is signed in; the converted .csv is deleted only for
        // non-11DPM files, and the SaveCSV copy whenever it exists.
        if (impPath != "11DPM")
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        if (File.Exists(MapPath(path1)))
        {
            File.Delete(MapPath(path1));
        }
    }
    /// <summary>
    /// Asks cdsl_ISBilledMonth whether time falls in a month already billed for the current DP;
    /// when the first cell is "1", the holding calculation for that month is rerun through
    /// cdslBillViewCalculation.
    /// </summary>
    private void holdingCalculation_IfImportedAfterBilling(string time)
    {
        string CompanyId, dp_Id, SegmentId, BillnoFincalY;
        bind_CompanyID_SegmentID(out CompanyId, out dp_Id, out SegmentId, out BillnoFincalY);

        DataTable billedMonth = new DataTable();
        using (SqlConnection connection = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            SqlCommand cmd = new SqlCommand("cdsl_ISBilledMonth", connection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@currentDate", time);
            cmd.Parameters.AddWithValue("@dpid", dp_Id);
            // A timeout of 0 removes the command time limit.
            cmd.CommandTimeout = 0;
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = cmd;
            adapter.Fill(billedMonth);
        }
        if (billedMonth.Rows[0][0].ToString() == "1")
        {
            // The month name, such as Jan, is taken from the ViewState field s, which both callers
            // also pass in as time.
            string monthName = string.Format("{0:MMM}", Convert.ToDateTime(s));
            cdslBillViewCalculation cdsl_Bill_View_Holdingcalculation = new cdslBillViewCalculation();
            cdsl_Bill_View_Holdingcalculation.holdingCalculation(monthName, CompanyId, dp_Id, SegmentId, "CDSL", time, BillnoFincalY);
            billedMonth.Reset();
        }

    }
    /// <summary>
    /// Builds the bill-number year tag from Session LastFinYear and reads company, DP code and
    /// segment for the user's last segment.
    /// </summary>
    private void bind_CompanyID_SegmentID(out string CompanyId, out string dp_Id, out string SegmentId, out string billnoFinYear)
    {
        string[] finyearArr;
        string finYear = System.Web.HttpContext.Current.Session["LastFinYear"].ToString();
        //To calculate Bill Number acc to CM Branch
        finyearArr = finYear.Split('-');
        // Each part of the year is cut from index 2 onward, so "abcd-efgh" gives "-cdgh-".
        billnoFinYear = "-" + finyearArr[0].Substring(2) + finyearArr[1].Substring(2).Trim() + "-";

        //To get Company Id and Dp Code
        DataTable dt = new DataTable();
        using (SqlConnection connection = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            // Finds the exchange rows of the company last used with Session userlastsegment and
            // labels each as exchange short name-segment, or membership type when that label is
            // null. It keeps the row whose label equals the name of that segment.
            SqlCommand cmd = new SqlCommand("select * from (select exch_compId,exch_internalId,exch_TMCode, isnull((select exh_shortName from tbl_master_Exchange where exh_cntId=tbl_master_companyExchange.exch_exchId)+'-'+exch_segmentId,exch_membershiptype) as Segment from tbl_master_companyExchange where exch_compid in  (select top 1 ls_lastCompany from tbl_trans_Lastsegment where ls_lastSegment=@lastSegment)) as D where Segment in(select seg_name from tbl_master_segment where seg_id=@lastSegment)", connection);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@lastSegment", System.Web.HttpContext.Current.Session["userlastsegment"]);
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = cmd;
            adapter.Fill(dt);
        }
        // Row 0 supplies exch_compId, exch_internalId and exch_TMCode as CompanyId, SegmentId and
        // dp_Id; an empty result throws here.
        CompanyId = dt.Rows[0][0].ToString();
        dp_Id = dt.Rows[0][2].ToString();
        SegmentId = dt.Rows[0][1].ToString();
    }

}
