using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FenveLor;
using Xunit;

namespace Tests.FenveLor
{
    // HiUtil keeps its state in statics and works in the current directory, and WinForms under
    // Mono draws from one thread at a time: these tests run alone, after the parallel ones.
    [CollectionDefinition("hiutil", DisableParallelization = true)]
    public class HiUtilCollection { }

    // HiUtil's jobs through its dialogs, on a station folder of its own: the shipped uty\ files,
    // VelviBex.ini and uty\UserLogin.ini as VelviBex leaves them.
    [Collection("hiutil")]
    public class HiUtilTests : IDisposable
    {
        /// <summary>
        /// Each test gets a new folder, because xUnit builds a new instance for every test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "hiutil-" + Path.GetRandomFileName());
        /// <summary>
        /// This is kept so Dispose can return to it before the folder is deleted.
        /// </summary>
        readonly string cwd = Directory.GetCurrentDirectory();
        static readonly string Run = Path.GetDirectoryName(typeof(HiUtilityMainForm1).Assembly.Location);
        /// <summary>
        /// This year is in the past on whatever day the tests run. Labels use it in two-digit form
        /// and the combos in four-digit form.
        /// </summary>
        static readonly string LastYear = (DateTime.Now.Year - 1).ToString();
        // A warning the dialogs show (a job gone wrong) is closed, so the test fails, not hangs.
        readonly Timer dismiss = new Timer { Interval = 2000 };

        public HiUtilTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "uty"));
            foreach (string f in new[] { "HiUtilini.GENERIC", "CA.csv", "CB.csv", "CHF.csv", "CHL.csv", "VI.csv", "NR.csv",
                "SN8_PRD.dat", "MFGID_PRD.dat", "PRDCDNM.dat", "CPN_MDL.dat" })
                File.Copy(Path.Combine(Run, "uty", f), Path.Combine(dir, "uty", f));
            File.Copy(Path.Combine(Run, "ProductInformation.bin"), Path.Combine(dir, "ProductInformation.bin"));
            File.WriteAllText(Path.Combine(dir, "VelviBex.ini"),
                "[Folder]\r\nDB Folder=" + dir + "\\db\r\n[Program Infomation]\r\nVersion=3.1\r\nBuild=7\r\n");
            File.WriteAllText(Path.Combine(dir, "uty", "UserLogin.ini"),
                "[User Information]\r\nTesterName=T1\r\nUserName=USER1\r\nCustomerName=CUSTOMER_A\r\n"
                + "Location=SITE_A\r\nCustomerCountry=JAPAN\r\nCustomerCity=ODAWARA\r\nFailedAt=LINE\r\n");
            // The ChkIni checks below and every form in the tests work in this folder. Dispose
            // restores the old one.
            Directory.SetCurrentDirectory(dir);
            dismiss.Tick += delegate
            {
                // OpenForms is copied first, because closing a form takes it out of the collection
                // being walked.
                foreach (Form m in new System.Collections.ArrayList(Application.OpenForms))
                    if (m.GetType().Name == "MessageBoxForm") m.Close();
            };
            dismiss.Start();
            // File names are joined straight onto this folder, so it ends in a separator.
            HiUtilityMainForm1.sutyfolder = dir + "\\uty\\";
            HiUtilityMainForm1.shitestfoler = dir;
            HiUtilityMainForm1.sCHFfilename = dir + "\\uty\\CHF.csv";
            HiUtilityMainForm1.sCHLfilename = dir + "\\uty\\CHL.csv";
            HiUtilityMainForm1.sEdition = "S";
            HiUtilityMainForm1.sYearMfg = LastYear;
            ChkIni ci = new ChkIni();
            ci.chk_hitestini();
            ci.chk_userloginini();
            ci.chk_hiutilini();
        }

        public void Dispose()
        {
            dismiss.Dispose();
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }

        static T C<T>(object form, string name)
        {
            // A wrong name makes GetField return null and GetValue throw, so a renamed control
            // fails the test at once.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void On(object form, string handler)
        {
            // The handler gets a null sender and EventArgs.Empty, since no control raised it.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        string Db(params string[] p) { return Path.Combine(dir, "db", Path.Combine(p)); }

        /// <summary>
        /// Daily files are named by date and tester, with T1 coming from UserLogin.ini. A test that
        /// runs over midnight looks for the wrong day.
        /// </summary>
        string Today(string ext) { return Db(DateTime.Now.ToString("yyyyMMdd") + "_T1." + ext); }

        // A drive with a customer label and a date/MFG ID/serial label, logged as far as Save. A
        // scanner ends a label with Tab or Enter (LF under Mono).
        DriveLoginForm1 ScanDrive(int viItem)
        {
            DriveLoginForm1 f = new DriveLoginForm1();
            f.Show();
            C<TextBox>(f, "txbBC").Text = "11S08K2532Z1Z2Z3Z4Z5Z6\t";
            // The date label starts with the two-digit year and 0315. For example, "230315..." is
            // logged as 03/15/2023.
            C<TextBox>(f, "txbBC").Text = LastYear.Substring(2) + "0315MPB1VAAB12345C\n";
            // Item 0 is the no-visual-fail entry, which sends the drive to Drivedat.dat. Item 1
            // logs HDD-LABEL DAMAGE.
            C<ListBox>(f, "lbxVisual").SetSelected(viItem, true);
            // Month combos are zero-based, so index 2 is March.
            C<ComboBox>(f, "cmbMonthMfg").SelectedIndex = 2;
            C<RadioButton>(f, "rbtn2ndRejectNO").Checked = true;
            C<ComboBox>(f, "cmbC5").SelectedItem = "LINE";
            C<ComboBox>(f, "cmbWeek").SelectedItem = "50";
            C<ComboBox>(f, "cmbCCchg").SelectedItem = "NO DATA";
            C<ComboBox>(f, "cmbCH").SelectedIndex = 1;
            Assert.Equal("HMS360404D5CF00", C<Label>(f, "lblDmodel").Text);
            Assert.Equal("AB12345C", C<TextBox>(f, "txbSn").Text);
            return f;
        }

        [Fact]
        public void DriveLoginSaveOfAVisualFailWritesTheDrivesLogsAndRecords()
        {
            DriveLoginForm1 f = ScanDrive(1);
            On(f, "butSave_Click");
            f.Close();

            // The label can still be read after Close.
            Assert.Equal("Save Completed.", C<Label>(f, "lblCaution").Text);
            string log = File.ReadAllText(Db("MORAGAPLUS-B", "AB12345C.log"));
            Assert.Contains("HDD-LABEL DAMAGE", log);
            Assert.Contains("03/15/" + LastYear, log);
            Assert.Contains("NOISE", log);
            Assert.Contains("HMS360404D5CF00", File.ReadAllText(Today("log")));
            Assert.True(File.Exists(Db("MORAGAPLUS-B", "AB12345C.blb")));
            Assert.True(File.Exists(Today("blb")));
            // A visual fail writes no daily tab file; DNR login is what writes that one.
            Assert.False(File.Exists(Today("tab")));
            // Nor does the drive go to Drivedat.dat, which holds the drives still to be tested.
            Assert.False(File.Exists("Drivedat.dat"));
        }

        // A daily summary that cannot be unpacked is left as it is, not replaced by the new record.
        [Fact]
        public void ADailySummaryThatCannotBeUnpackedIsKept()
        {
            Directory.CreateDirectory(Db());
            File.WriteAllText(Today("blb"), "damaged");
            new Blbtool().save_smry_blb(new DrvData());
            Assert.Equal("damaged", File.ReadAllText(Today("blb")));
        }

        [Fact]
        public void DriveLoginSaveOfADriveWithNoVisualFailGoesToDrivedatForTesting()
        {
            DriveLoginForm1 f = ScanDrive(0);
            On(f, "butSave_Click");
            f.Close();

            // Field 31 holds the serial, field 12 the visual result and field 18 the failed-at
            // place.
            string[] row = File.ReadAllLines("Drivedat.dat")[0].Split(',');
            Assert.Equal("AB12345C", row[31]);
            Assert.Equal("NFF-NO VISUAL FAIL", row[12]);
            Assert.Equal("LINE", row[18]);
            // No per-model log folder is made for a drive that goes on to testing.
            Assert.False(Directory.Exists(Db("MORAGAPLUS-B")));
        }

        [Fact]
        public void DriveLoginTakesDay31OfA30DayMonthAsItsLastDay()
        {
            DriveLoginForm1 f = ScanDrive(1);
            // The manufacturing date combos and the plain date combos get the same day, month and
            // year.
            foreach (string p in new[] { "Mfg", "" })
            {
                // The day is set before the month, so it is the change to April (index 3) that has
                // to bring 31 down to 30.
                C<ComboBox>(f, "cmbDay" + p).SelectedItem = "31";
                C<ComboBox>(f, "cmbMonth" + p).SelectedIndex = 3;
                C<ComboBox>(f, "cmbYear" + p).SelectedItem = LastYear;
            }
            On(f, "butSave_Click");
            f.Close();
            Assert.Equal("Save Completed.", C<Label>(f, "lblCaution").Text);
            Assert.Contains("04/30/" + LastYear, File.ReadAllText(Db("MORAGAPLUS-B", "AB12345C.log")));
        }

        [Fact]
        public void DriveLoginSerialBoxTakesADigit()
        {
            KeyPressEventArgs k = new KeyPressEventArgs('5');
            // OnKeyPress is protected on Control, so it is reached through reflection to raise
            // KeyPress as a keystroke would. Handled staying false means the digit is kept.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(C<TextBox>(new DriveLoginForm1(), "txbSn"), new object[] { k });
            Assert.False(k.Handled);
        }

        [Fact]
        public void DnrLoginLogsTheDriveAndTakesItsRowOutOfDrivedat()
        {
            // {0} is filled with the serial. Two rows go in so that the row not scanned can be
            // seen to stay.
            string row = "MPB1VA,{0},11S08K2532Z1Z2Z3Z4Z5Z6,HMS360404D5CF00,,,NO DATA,,,,01/10/" + DateTime.Now.Year
                + ",02,NFF-NO VISUAL FAIL,0,CUSTOMER_A,SITE_A,JAPAN,ODAWARA,LINE,NA,0,0,,01/10/" + DateTime.Now.Year
                + " 10:00:00,NOISE,08K2532,1.0,{0},MORAGAPLUS-B,0A40181,03/15/" + LastYear + ",{0},USER1,{0},,\r\n";
            File.WriteAllText("Drivedat.dat", string.Format(row, "AB12345C") + string.Format(row, "CD67890E"));
            HiUtilityMainForm1.sEdition = "E";

            DNRloginForm1 f = new DNRloginForm1();
            f.Show();
            C<TextBox>(f, "txbBC").Text = "AB12345C\n";
            Assert.Equal("HMS360404D5CF00", C<Label>(f, "lblDmodel").Text);
            // Item 1 of the NR list is logged as HDD-DNR-NO SPIN.
            C<ListBox>(f, "lbxNR").SetSelected(1, true);
            C<ComboBox>(f, "cmbMonthMfg").SelectedIndex = 2;
            On(f, "butSave_Click");
            f.Close();

            Assert.Equal("Save Completed.", C<Label>(f, "lblCaution").Text);
            Assert.Contains("HDD-DNR-NO SPIN", File.ReadAllText(Db("MORAGAPLUS-B", "AB12345C.log")));
            Assert.Contains(",HDD-DNR-NO SPIN,", File.ReadAllText(Today("tab")));
            string left = File.ReadAllText("Drivedat.dat");
            Assert.DoesNotContain("AB12345C", left);
            Assert.Contains("CD67890E", left);
        }

        [Fact]
        public void DnrLoginTakesMfgDay31OfA30DayMonthAsItsLastDay()
        {
            DNRloginForm1 f = new DNRloginForm1();
            f.Show();
            C<ComboBox>(f, "cmbDayMfg").SelectedItem = "31";
            C<ComboBox>(f, "cmbMonthMfg").SelectedIndex = 3;
            f.Close();
            // sMFGdate is read after Close.
            Assert.Equal("04/30/" + LastYear, f.sMFGdate);
        }

        [Fact]
        public void PcLoginSavesTheStationToHiUtyCnfAndLoadsItBack()
        {
            // The ten leading fields of HiUtyCnf.txt are iselport[1] to iselport[10]. checkBox3
            // sets iselport[3], which is the third field, and iselport[0] is never written.
            HiUtilityMainForm1.iselport = new int[11];
            PCloginForm1 f = new PCloginForm1(0);
            f.Show();
            Assert.True(C<TabPage>(f, "tabPage2").Visible);     // the Port page opens in front
            C<CheckBox>(f, "checkBox3").Checked = true;
            On(f, "butSave_Click");
            Assert.Equal("0,0,1,0,0,0,0,0,0,0," + dir + "\\uty\\CA.csv," + dir + "\\uty\\CB.csv,,,,," + dir + "\\uty\\VI.csv,"
                + dir + "\\uty\\NR.csv,CUSTOMER_A,SITE_A,JAPAN,ODAWARA,T1,USER1\r\n", File.ReadAllText("HiUtyCnf.txt"));

            // Both the port and the tester name are changed, so that Load is seen to bring back
            // each of them.
            HiUtilityMainForm1.iselport[3] = 0;
            C<TextBox>(f, "txbTesterName").Text = "T9";
            On(f, "butLoad_Click");
            f.Close();
            Assert.Equal(1, HiUtilityMainForm1.iselport[3]);
            Assert.Equal("T1", C<TextBox>(f, "txbTesterName").Text);
        }

        [Fact]
        public void PcLoginCloseAfterLoadAppliesTheLoadedPorts()
        {
            // Only the third port field is set, and the path fields are left empty.
            File.WriteAllText("HiUtyCnf.txt", "0,0,1,0,0,0,0,0,0,0,,,,,,,,,CUSTOMER_A,SITE_A,JAPAN,ODAWARA,T1,USER1\r\n");
            HiUtilityMainForm1.iselport = new int[11];
            PCloginForm1 f = new PCloginForm1(0);
            f.Show();
            On(f, "butLoad_Click");
            On(f, "butClose_Click");
            Assert.Equal(1, HiUtilityMainForm1.iselport[3]);
        }

        [Fact]
        public void PcLoginSavesAndClosesWithACountryOutsideItsList()
        {
            // A country that is not among the combo's items must come through Save and Close
            // unchanged.
            HiUtilityMainForm1.scmbC3 = "KOREA";
            PCloginForm1 f = new PCloginForm1(0);
            f.Show();
            On(f, "butSave_Click");
            On(f, "butClose_Click");
            Assert.Contains(",KOREA,ODAWARA,", File.ReadAllText("HiUtyCnf.txt"));
            Assert.Equal("KOREA", HiUtilityMainForm1.scmbC3);
        }

        [Fact]
        public void SerialNumberRegisterAddsToUserSn8AndDeleteTakesItOut()
        {
            SNReg f = new SNReg();
            f.Show();
            // This is a serial of the SN_8 kind. It is registered under its first two characters
            // and its last one, CD and G, as CDG.
            C<TextBox>(f, "txbCsn").Text = "CD12345G\r\n";
            Assert.Equal("SN_8", C<ComboBox>(f, "cmbCustm").Text);
            C<ComboBox>(f, "cmbModel").SelectedItem = "ARIES";
            On(f, "butAdd_Click");
            // The file is written with a byte order mark, which is trimmed along with the line
            // end.
            Assert.Equal("CDG,ARIES,SN_8,CD12345G,", File.ReadAllText(Path.Combine(dir, "uty", "USER_SN8.dat")).Trim('\uFEFF', '\r', '\n'));

            // Drive Login takes a serial of that series by the registered line.
            string[] sKey = { "" }, sValue1 = { "" };
            new LoadDim5().LoadDim(Path.Combine(dir, "uty", "USER_SN8.dat"), ref sKey, ref sValue1);
            Sn2PrdName s2p = new Sn2PrdName();
            s2p.addrange(sKey, sValue1);
            // A different serial with the same first two and last characters matches the
            // registered line.
            Assert.True(s2p.chkSN("CD67890G"));

            C<TextBox>(f, "txbCsn").Text = "CD67890G\r\n";
            C<ComboBox>(f, "cmbModel").SelectedItem = "MORAGAPLUS-B";
            On(f, "butAdd_Click");
            // Its key CDG is already registered, so adding it with another model is refused.
            Assert.Equal("Please delete old data if you need revise the registered data.", C<Label>(f, "lblCaution").Text);

            C<ListBox>(f, "lbxDPN").SetSelected(0, true);
            On(f, "butDel_Click");
            f.Close();
            Assert.DoesNotContain("CD12345G", File.ReadAllText(Path.Combine(dir, "uty", "USER_SN8.dat")));
        }

        // An empty model pattern matches no model, and a 9-character HTC model is no OD model.
        [Fact]
        public void ModelLookupSkipsAnEmptyPatternAndTakesANineCharacterModel()
        {
            Mdl2PrdCdNm pn = new Mdl2PrdCdNm();
            pn.addrange(new[] { "" }, new[] { "" });
            Assert.False(pn.contain("HMS360404D5CF00"));
            Assert.False(pn.chkOD("HTC426040"));
        }

        [Fact]
        public void MfgIdRegisterAddsToUserMfgidAndDeleteTakesItOut()
        {
            MfgidReg f = new MfgidReg();
            f.Show();
            // An MFG ID is registered under its first three characters, so MPB1VA is registered as
            // MPB.
            C<TextBox>(f, "txbCsn").Text = "MPB1VA\t";
            C<ComboBox>(f, "cmbModel").SelectedItem = "MORAGAPLUS-B";
            On(f, "butAdd_Click");
            Assert.Equal("MPB,MORAGAPLUS-B,MFGID,MPB1VA,", File.ReadAllText(Path.Combine(dir, "uty", "USER_MFGID.dat")).Trim('\uFEFF', '\r', '\n'));

            C<ListBox>(f, "lbxDPN").SetSelected(0, true);
            On(f, "butDel_Click");
            f.Close();
            Assert.DoesNotContain("MPB1VA", File.ReadAllText(Path.Combine(dir, "uty", "USER_MFGID.dat")));
        }

        [Fact]
        public void CountryAndCityAddsAndDeletesACountryAndWritesCntryCty()
        {
            CountryCityForm f = new CountryCityForm();
            f.Show();
            // FRANCE is typed rather than picked, because it is not yet an item.
            C<ComboBox>(f, "cmbC3").Text = "FRANCE";
            On(f, "butAddCountry_Click");
            C<ComboBox>(f, "cmbC3").SelectedItem = "UK";
            On(f, "butDelCountry_Click");
            C<ComboBox>(f, "cmbC3").SelectedItem = "CHINA";
            C<ComboBox>(f, "cmbC4").SelectedItem = "XIAMEN";
            On(f, "butClose_Click");

            Assert.Contains("FRANCE", File.ReadAllText(Path.Combine(dir, "uty", "Country.dat")));
            Assert.DoesNotContain("UK", File.ReadAllText(Path.Combine(dir, "uty", "Country.dat")));
            // Close writes the selected country and city.
            Assert.Equal("Country=CHINA\r\nCity=XIAMEN\r\n", File.ReadAllText(Path.Combine(dir, "uty", "CntryCty.ini")));
            HiUtilityMainForm1.scmbC3 = "";
            new ChkIni().chk_countrycity();
            Assert.Equal("CHINA", HiUtilityMainForm1.scmbC3);
        }

        // Delete takes out the typed country, not the item still selected.
        [Fact]
        public void CountryDeleteTakesOutTheTypedCountry()
        {
            CountryCityForm f = new CountryCityForm();
            f.Show();
            ComboBox c = C<ComboBox>(f, "cmbC3");
            c.SelectedItem = "CHINA";
            // Setting Mono's inner edit box changes the text shown but leaves SelectedItem at
            // CHINA.
            C<TextBox>(c, "textbox_ctrl").Text = "JAPAN";   // typed into Mono's edit box
            On(f, "butDelCountry_Click");
            f.Close();
            string s = File.ReadAllText(Path.Combine(dir, "uty", "Country.dat"));
            Assert.DoesNotContain("JAPAN", s);
            Assert.Contains("CHINA", s);
        }

        [Fact]
        public void StartReadsTheStationAndLeavesTheLoginVersionForVelviBex()
        {
            File.WriteAllText(Path.Combine(dir, "uty", "HiUtilreg.cfg"), "");
            HiUtilityMainForm1 f = new HiUtilityMainForm1();
            f.Show();
            f.Close();

            // Start-up replaces the S that the constructor set.
            Assert.Equal("E", HiUtilityMainForm1.sEdition);
            Assert.Equal("T1", HiUtilityMainForm1.sTesterName);
            Assert.Equal(dir + "\\uty\\VI.csv", HiUtilityMainForm1.sVIfilename);
            Assert.Contains("LoginVer=" + HiUtilityMainForm1.sPrev, File.ReadAllText(Path.Combine(dir, "uty", "Login.ini")));
            Assert.Contains("Main.Width=", File.ReadAllText(Path.Combine(dir, "uty", "WinSize.dat")));
        }

        [Fact]
        public void ADrivedatLineReadsBackFieldForFieldAsDnrLoadsIt()
        {
            DrvData d = new DrvData { sModelid = "MPB1VA", sSn = "AB12345C", sCsn = "CSN", scmbC5 = "FIELD", scmbEUN = "ENDUSER",
                sCPN = "08K2532", sLogsn = "AB12345C", sCIdat = "TRK2", sUserName = "USER1" };
            File.WriteAllText("Drivedat.dat", new txtLogData().line_drvdata(d));
            string[,] buf = { { "" } };
            // Each line has 35 columns.
            Assert.True(new LoadDim5().LoadDim("Drivedat.dat", ref buf, 35));

            DrvData r = new DrvData();
            new LoadDim5().drvdatabuf(0, buf, ref r);
            Assert.Equal("ENDUSER", r.scmbEUN);
            // A field that was never set comes back as an empty string, not null.
            Assert.Equal("", r.sCAdat);
            Assert.Equal(new[] { "MPB1VA", "AB12345C", "CSN", "08K2532", "AB12345C", "TRK2", "USER1" },
                new[] { r.sModelid, r.sSn, r.sCsn, r.sCPN, r.sLogsn, r.sCIdat, r.sUserName });
        }

        [Fact]
        public void ManufacturingDateFromALabelIsCappedToTheMonthsLastDay()
        {
            string s = "";
            BarCode bc = new BarCode();
            // 240231 is year 24, month 02, day 31. February 2024 has 29 days, so the day is cut to
            // 29.
            Assert.True(bc.GET_MFGDATE("240231MPB1VAAB12345C", ref s));
            Assert.Equal("02/29/2024", s);
            Assert.True(bc.GET_MFGDATE("230231MPB1VAAB12345C", ref s));
            // 2023 is no leap year, so the day is cut to 28.
            Assert.Equal("02/28/2023", s);
            // Month 13 is refused.
            Assert.False(bc.GET_MFGDATE("231331MPB1VAAB12345C", ref s));
        }
    }
}
