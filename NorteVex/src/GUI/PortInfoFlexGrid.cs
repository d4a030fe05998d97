/*
 * A Windows Forms user control that holds the column layout for a per-port grid (column index
 * constants, header texts and widths) plus helpers that count test steps per port. CheckStepNumMax
 * calls CheckStepNum for each port from 1 to Form1.pMaxPortNumber and keeps the largest count.
 * CheckStepNum scans one port's row of the test-condition table for the first "END" item. At
 * construction only InitializeComponent runs, which just names the control.
 */
namespace NorteVex.GUI
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class PortInfoFlexGrid : UserControl
    {
        private const int m_COLWIDTH_STEPNAME = 1800;

        private const int m_COLWIDTH_STEPSTS = 900;

        private const int FLEX_START = 0;
        private const int FLEX_PORT = 1;
        private const int FLEX_MODEL = 2;
        private const int FLEX_SNUM = 3;
        private const int FLEX_FW = 4;
        private const int FLEX_ENDLBA = 5;
        private const int FLEX_STATUS = 6;
        private const int FLEX_RESULT = 7;
        private const int FLEX_TESTNM = 8;
        private const int FLEX_PER = 9;
        private const int FLEX_ROWHEAD = 0;

        private Container components = null;

        /// <summary>
        /// Nine header texts, starting with "Port" although FLEX_PORT is 1, so header i belongs to
        /// column i + 1 and column FLEX_START has no text here.
        /// </summary>
        private string[] m_strColHeads = new string[]
        {
            "Port",
            "Model",
            "S/N",
            "F/W",
            "Capacity",
            "Status",
            "Result",
            "Item & Result",
            "%"
        };

        /// <summary>
        /// Ten widths, one more than the headers, so this array lines up with column indexes
        /// FLEX_START through FLEX_PER rather than with m_strColHeads.
        /// </summary>
        private int[] m_iColWitdh = new int[]
        {
            820,
            400,
            2000,
            1800,
            1000,
            800,
            800,
            750,
            1500,
            550
        };

        public PortInfoFlexGrid()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns the largest step count among all ports, or 0 when every port reports 0 or
        /// pMaxPortNumber is below 1.
        /// </summary>
        private int CheckStepNumMax(NorteVex.Common.TestConditionStruct[,] TestCond)
        {
            int portSteps;
            int maxSteps = 0;
            // Ports are 1-based here because CheckStepNum subtracts one to reach the table row.
            for (int i = 1; i <= Form1.pMaxPortNumber; i++)
            {
                portSteps = this.CheckStepNum(TestCond, i);
                if (maxSteps < portSteps)
                {
                    maxSteps = portSteps;
                }
            }
            return maxSteps;
        }

        /// <summary>
        /// Returns the index of the first "END" item, which equals the number of steps before it:
        /// items "A", "B", "END" give 2. An empty table, an END in slot 0, or no END within
        /// pMaxTestItem all give 0.
        /// </summary>
        private int CheckStepNum(NorteVex.Common.TestConditionStruct[,] TestCond, int iPort)
        {
            int result = 0;
            if (TestCond.Length > 0)
            {
                for (int i = 0; i < Form1.pMaxTestItem; i++)
                {
                    // iPort - 1 turns the 1-based port number into the 0-based first index of the
                    // table.
                    if (TestCond[iPort - 1, i].ItemName == "END")
                    {
                        result = i;
                        break;
                    }
                }
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = nameof(PortInfoFlexGrid);
            this.ResumeLayout(false);
        }
    }
}
