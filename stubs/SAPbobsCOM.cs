// Stand-in for SAP Business One's DI API (SAPbobsCOM), a COM server of the Windows client that is
// not to be had here. Only the members that CALLAZA.Base calls; the company database is SQLite.
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public enum BoObjectTypes { oInventoryGenExit = 60, BoRecordset = 300 }

    public enum BoDateTemplate { dt_DDMMYY, dt_DDMMCCYY, dt_MMDDYY, dt_MMDDCCYY, dt_CCYYMMDD, dt_DDMonthYYYY }

    public class Company
    {
        private SqliteConnection connection;
        private readonly CompanyService service = new CompanyService();
        internal int LastErrorCode;
        internal string LastErrorText = "";

        /// <summary>The SQLite data source of the company database: a file path or ":memory:".</summary>
        public string CompanyDB { get; set; } = ":memory:";

        /// <summary>
        /// The real DI API needs Connect() to a server with credentials, and there CompanyDB names
        /// a server database; here the SQLite connection simply opens on first use and stays open.
        /// </summary>
        internal SqliteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    connection = new SqliteConnection("Data Source=" + CompanyDB);
                    connection.Open();
                }
                return connection;
            }
        }

        /// <summary>
        /// The real DI API serves many object types, whereas this stub throws ArgumentException for
        /// all but these two.
        /// </summary>
        public object GetBusinessObject(BoObjectTypes objectType)
        {
            switch (objectType)
            {
                case BoObjectTypes.oInventoryGenExit: return new Documents(this);
                case BoObjectTypes.BoRecordset: return new Recordset(this);
            }
            throw new ArgumentException("Object type not supported: " + objectType);
        }

        public void GetLastError(out int errCode, out string errMsg)
        {
            errCode = LastErrorCode;
            errMsg = LastErrorText;
        }

        /// <summary>
        /// This stub returns the same AdminInfo every time, so setting its properties changes the
        /// company at once; in the real DI API, changes take effect only after
        /// CompanyService.UpdateAdminInfo.
        /// </summary>
        public CompanyService GetCompanyService() { return service; }
    }

    public class CompanyService
    {
        private readonly AdminInfo adminInfo = new AdminInfo();

        public AdminInfo GetAdminInfo() { return adminInfo; }
    }

    /// <summary>The company's display settings.</summary>
    public class AdminInfo
    {
        public BoDateTemplate DateTemplate { get; set; } = BoDateTemplate.dt_DDMMCCYY;
        public string DateSeparator { get; set; } = ".";
        public string DecimalSeparator { get; set; } = ",";
        public string ThousandsSeparator { get; set; } = " ";
    }

    public class Documents
    {
        private readonly Company company;

        internal Documents(Company company) { this.company = company; }

        public DateTime DocDate { get; set; } = DateTime.Today;
        public DateTime TaxDate { get; set; } = DateTime.Today;
        public string Reference1 { get; set; } = "";
        public string Reference2 { get; set; } = "";
        public string ManualNumber { get; set; } = "";
        public string Project { get; set; } = "";
        public string JournalMemo { get; set; } = "";
        public string Comments { get; set; } = "";
        public Document_Lines Lines { get; } = new Document_Lines();

        /// <summary>Posts the document into the tables OIGE (header) and IGE1 (lines).</summary>
        public int Add()
        {
            // The only checks are that the document has lines and that each has an item code; the
            // real DI API also rejects item codes that are not among the company's items.
            List<Document_Lines.Line> lines = Lines.DocumentLines();
            string error = lines.Count == 0 ? "The document has no lines" : "";
            for (int i = 0; i < lines.Count && error == ""; i++)
                if (string.IsNullOrEmpty(lines[i].ItemCode))
                    error = "Line " + (i + 1) + ": the item code is missing";
            if (error != "")
            {
                company.LastErrorCode = -5002;
                company.LastErrorText = error;
                return company.LastErrorCode;
            }
            Exec("CREATE TABLE IF NOT EXISTS OIGE (DocEntry INTEGER PRIMARY KEY, DocDate, TaxDate, Reference1, Reference2, ManualNumber, Project, JournalMemo, Comments)");
            Exec("CREATE TABLE IF NOT EXISTS IGE1 (DocEntry, LineNum, ItemCode, ItemDescription, Quantity, Price, UnitPrice, AccountCode, CostingCode, ProjectCode)");
            using (SqliteTransaction transaction = company.Connection.BeginTransaction())
            {
                object docEntry = Exec("INSERT INTO OIGE (DocDate, TaxDate, Reference1, Reference2, ManualNumber, Project, JournalMemo, Comments) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7); SELECT last_insert_rowid()",
                    DocDate.ToString("yyyyMMdd"), TaxDate.ToString("yyyyMMdd"), Reference1, Reference2, ManualNumber, Project, JournalMemo, Comments);
                for (int i = 0; i < lines.Count; i++)
                {
                    Document_Lines.Line l = lines[i];
                    Exec("INSERT INTO IGE1 VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                        docEntry, i, l.ItemCode, l.ItemDescription, l.Quantity, l.Price, l.UnitPrice, l.AccountCode, l.CostingCode, l.ProjectCode);
                }
                transaction.Commit();
            }
            company.LastErrorCode = 0;
            company.LastErrorText = "";
            return 0;
        }

        private object Exec(string sql, params object[] values)
        {
            using (SqliteCommand command = new SqliteCommand(sql, company.Connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }
    }

    public class Document_Lines
    {
        internal class Line
        {
            public string ItemCode = "", ItemDescription = "", AccountCode = "", CostingCode = "", ProjectCode = "";
            public double Quantity, Price, UnitPrice;

            public bool IsBlank
            {
                get { return (ItemCode + ItemDescription + AccountCode + CostingCode + ProjectCode) == "" && Quantity == 0 && Price == 0 && UnitPrice == 0; }
            }
        }

        private readonly List<Line> kept = new List<Line>();
        private Line current = new Line();

        public string ItemCode { get { return current.ItemCode; } set { current.ItemCode = value; } }
        public string ItemDescription { get { return current.ItemDescription; } set { current.ItemDescription = value; } }
        public string AccountCode { get { return current.AccountCode; } set { current.AccountCode = value; } }
        public string CostingCode { get { return current.CostingCode; } set { current.CostingCode = value; } }
        public string ProjectCode { get { return current.ProjectCode; } set { current.ProjectCode = value; } }
        public double Quantity { get { return current.Quantity; } set { current.Quantity = value; } }
        public double Price { get { return current.Price; } set { current.Price = value; } }
        public double UnitPrice { get { return current.UnitPrice; } set { current.UnitPrice = value; } }

        /// <summary>Keeps the current line and starts a new blank one.</summary>
        public void Add()
        {
            kept.Add(current);
            current = new Line();
        }

        /// <summary>The lines of the document: the blank line after the last filled one is none.</summary>
        internal List<Line> DocumentLines()
        {
            List<Line> lines = new List<Line>(kept);
            if (!current.IsBlank || lines.Count == 0)
                lines.Add(current);
            return lines;
        }
    }

    public class Recordset
    {
        private readonly Company company;
        private readonly List<object[]> rows = new List<object[]>();
        private int position;

        internal Recordset(Company company)
        {
            this.company = company;
            Fields = new Fields(this);
        }

        internal string[] Names = new string[0];
        internal object[] CurrentRow { get { return EoF ? null : rows[position]; } }

        public Fields Fields { get; private set; }
        public bool EoF { get { return position >= rows.Count; } }
        public int RecordCount { get { return rows.Count; } }

        public void MoveNext() { position++; }

        /// <summary>Runs the SQL on the company database and holds the rows it returns.</summary>
        public void DoQuery(string queryStr)
        {
            rows.Clear();
            position = 0;
            using (SqliteCommand command = new SqliteCommand(queryStr, company.Connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                Names = new string[reader.FieldCount];
                for (int i = 0; i < Names.Length; i++)
                    Names[i] = reader.GetName(i);
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
        }
    }

    public class Fields
    {
        private readonly Recordset recordset;

        internal Fields(Recordset recordset) { this.recordset = recordset; }

        public int Count { get { return recordset.Names.Length; } }

        /// <summary>A field of the current row, by position or by name.</summary>
        public Field Item(object index)
        {
            int i = index is string ? Array.IndexOf(recordset.Names, (string)index) : Convert.ToInt32(index);
            if (i < 0 || i >= Count)
                throw new ArgumentOutOfRangeException("index", "No such field: " + index);
            object[] row = recordset.CurrentRow;
            return new Field { Name = recordset.Names[i], Value = row == null ? null : row[i] };
        }
    }

    public class Field
    {
        public string Name { get; internal set; }
        public object Value { get; internal set; }
    }
}
