using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace zenlelix
{
    public partial class Sales
    {
        private void InitializeComponent()
        {
            components = new Container();
            ToolStrip1 = new ToolStrip();
            toolStripMenuItempostsales = new ToolStripMenuItem();
            toolStripMenuItem4 = new ToolStripMenuItem();
            toolStripComboBoxstory = new ToolStripComboBox();
            txtSearchItem = new TextBox();
            txtSearchProduct = new TextBox();
            btnBarcode = new Button();
            lblitemcheck = new Label();
            lblGroup = new Label();
            dataGridViewUnitStock = new DataGridView();
            txtcusomer = new TextBox();
            txtInvoiceNo = new TextBox();
            DataGridViewChart = new DataGridView();
            ProductId = new DataGridViewTextBoxColumn();
            productName = new DataGridViewTextBoxColumn();
            unitQty = new DataGridViewTextBoxColumn();
            costPrice = new DataGridViewTextBoxColumn();
            unitSellingPrice = new DataGridViewTextBoxColumn();
            totalPrice = new DataGridViewTextBoxColumn();
            profit = new DataGridViewTextBoxColumn();
            barcode = new DataGridViewTextBoxColumn();
            prevQty = new DataGridViewTextBoxColumn();
            currentQty = new DataGridViewTextBoxColumn();
            productCategory = new DataGridViewTextBoxColumn();
            button16 = new Button();
            btnDeleteRow = new Button();
            btnHold = new Button();
            Button8 = new Button();
            txtholdinvoice = new TextBox();
            Button9 = new Button();
            txtreprint = new TextBox();
            button1 = new Button();
            numericUpDown1 = new NumericUpDown();
            lblPrintType = new Label();
            lblNoItemSold = new Label();
            dataGridViewInvoice = new DataGridView();
            dataGridViewsalesitemstoprint = new DataGridView();
            comboBoxpaymentmethod = new ComboBox();
            txtTotal = new TextBox();
            txtAmountPayable = new TextBox();
            txtAmountPaid = new TextBox();
            txtpos1 = new TextBox();
            txtTransfer = new TextBox();
            txtBal = new TextBox();
            txtbal2 = new TextBox();
            pictureBox1 = new PictureBox();
            txtDisplay = new RichTextBox();
            btn7 = new Button();
            btn8 = new Button();
            btn9 = new Button();
            btnDivid = new Button();
            btn4 = new Button();
            btn5 = new Button();
            btn6 = new Button();
            btnx = new Button();
            btn1 = new Button();
            btn2 = new Button();
            btn3 = new Button();
            btnMinus = new Button();
            btn0 = new Button();
            btn00 = new Button();
            btn000 = new Button();
            btnPlus = new Button();
            button12 = new Button();
            button6 = new Button();
            button4 = new Button();
            txtCompanyName = new RichTextBox();
            txtaddress = new RichTextBox();
            txtCompanyPhone = new RichTextBox();
            txtemail = new TextBox();
            lblcompanyname = new Label();
            lbladdress = new Label();
            lblphonenumber = new Label();
            lblstaff = new Label();
            lblbranch = new Label();
            lbldatabasename = new TextBox();
            printDocument1 = new PrintDocument();
            printDocument2 = new PrintDocument();
            ToolStrip1.SuspendLayout();
            ((ISupportInitialize)dataGridViewUnitStock).BeginInit();
            ((ISupportInitialize)DataGridViewChart).BeginInit();
            ((ISupportInitialize)numericUpDown1).BeginInit();
            ((ISupportInitialize)dataGridViewInvoice).BeginInit();
            ((ISupportInitialize)dataGridViewsalesitemstoprint).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // ToolStrip1
            ToolStrip1.BackColor = Color.FromArgb(224, 224, 224);
            ToolStrip1.Font = new Font("Segoe UI", 12F);
            ToolStrip1.Items.AddRange(new ToolStripItem[] { toolStripMenuItempostsales, toolStripMenuItem4, toolStripComboBoxstory });
            ToolStrip1.Location = new Point(0, 0);
            ToolStrip1.Name = "ToolStrip1";
            ToolStrip1.Size = new Size(1280, 31);
            ToolStrip1.TabIndex = 0;
            // toolStripMenuItempostsales
            toolStripMenuItempostsales.Image = Properties.Resources.save1;
            toolStripMenuItempostsales.Name = "toolStripMenuItempostsales";
            toolStripMenuItempostsales.ShortcutKeys = Keys.Control | Keys.S;
            toolStripMenuItempostsales.Size = new Size(120, 27);
            toolStripMenuItempostsales.Text = "Post sale";
            toolStripMenuItempostsales.Click += new EventHandler(toolStripMenuItem2_Click);
            // toolStripMenuItem4
            toolStripMenuItem4.Image = Properties.Resources._new;
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.ShortcutKeys = Keys.Control | Keys.N;
            toolStripMenuItem4.Size = new Size(120, 27);
            toolStripMenuItem4.Text = "New sale";
            toolStripMenuItem4.Click += new EventHandler(toolStripMenuItem4_Click);
            // toolStripComboBoxstory
            toolStripComboBoxstory.Name = "toolStripComboBoxstory";
            toolStripComboBoxstory.Size = new Size(160, 31);
            toolStripComboBoxstory.SelectedIndexChanged += new EventHandler(toolStripComboBoxstory_SelectedIndexChanged);
            toolStripComboBoxstory.Click += new EventHandler(toolStripComboBoxstory_Click);
            // txtSearchItem
            txtSearchItem.ForeColor = Color.Gray;
            txtSearchItem.Location = new Point(12, 42);
            txtSearchItem.Name = "txtSearchItem";
            txtSearchItem.Size = new Size(360, 23);
            txtSearchItem.TabIndex = 1;
            txtSearchItem.Text = "Search Item";
            txtSearchItem.Click += new EventHandler(txtSearchItem_Click);
            txtSearchItem.Enter += new EventHandler(txtSearchItem_Enter);
            txtSearchItem.Leave += new EventHandler(txtSearchItem_Leave);
            // txtSearchProduct
            txtSearchProduct.Location = new Point(12, 72);
            txtSearchProduct.Name = "txtSearchProduct";
            txtSearchProduct.Size = new Size(270, 23);
            txtSearchProduct.TabIndex = 2;
            txtSearchProduct.Click += new EventHandler(txtSearchProduct_Click);
            txtSearchProduct.Enter += new EventHandler(txtSearchProduct_Enter);
            txtSearchProduct.Leave += new EventHandler(txtSearchProduct_Leave);
            txtSearchProduct.TextChanged += new EventHandler(txtSearchProduct_TextChanged);
            // btnBarcode
            btnBarcode.Location = new Point(288, 71);
            btnBarcode.Name = "btnBarcode";
            btnBarcode.Size = new Size(84, 25);
            btnBarcode.TabIndex = 3;
            btnBarcode.Text = "Add";
            btnBarcode.Click += new EventHandler(btnBarcode_Click);
            // lblitemcheck
            lblitemcheck.AutoSize = true;
            lblitemcheck.Location = new Point(12, 102);
            lblitemcheck.Name = "lblitemcheck";
            // lblGroup
            lblGroup.AutoSize = true;
            lblGroup.Location = new Point(240, 102);
            lblGroup.Name = "lblGroup";
            // dataGridViewUnitStock
            dataGridViewUnitStock.AllowUserToAddRows = false;
            dataGridViewUnitStock.Location = new Point(12, 122);
            dataGridViewUnitStock.Name = "dataGridViewUnitStock";
            dataGridViewUnitStock.ReadOnly = true;
            dataGridViewUnitStock.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewUnitStock.Size = new Size(360, 300);
            dataGridViewUnitStock.TabIndex = 4;
            dataGridViewUnitStock.Click += new EventHandler(dataGridViewUnitStock_Click);
            dataGridViewUnitStock.DoubleClick += new EventHandler(dataGridViewUnitStock_DoubleClick);
            // txtcusomer
            txtcusomer.Location = new Point(384, 42);
            txtcusomer.Name = "txtcusomer";
            txtcusomer.Size = new Size(300, 23);
            txtcusomer.TabIndex = 5;
            txtcusomer.Click += new EventHandler(txtcusomer_Click);
            txtcusomer.Enter += new EventHandler(txtcusomer_Enter);
            txtcusomer.Leave += new EventHandler(txtcusomer_Leave);
            // txtInvoiceNo
            txtInvoiceNo.Location = new Point(844, 42);
            txtInvoiceNo.Name = "txtInvoiceNo";
            txtInvoiceNo.Size = new Size(100, 23);
            txtInvoiceNo.TabIndex = 6;
            // DataGridViewChart
            DataGridViewChart.Columns.AddRange(new DataGridViewColumn[] { ProductId, productName, unitQty, costPrice, unitSellingPrice, totalPrice, profit, barcode, prevQty, currentQty, productCategory });
            DataGridViewChart.Location = new Point(384, 72);
            DataGridViewChart.Name = "DataGridViewChart";
            DataGridViewChart.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DataGridViewChart.Size = new Size(560, 330);
            DataGridViewChart.TabIndex = 7;
            DataGridViewChart.Click += new EventHandler(DataGridViewChart_Click);
            // Mono raises CellValueChanged on every cell set, which would make CalcPrice re-enter itself.
            DataGridViewChart.CellEndEdit += new DataGridViewCellEventHandler(DataGridViewChart_CellValueChanged);
            // ProductId
            ProductId.HeaderText = "Id";
            ProductId.Name = "ProductId";
            ProductId.Width = 40;
            // productName
            productName.HeaderText = "Product";
            productName.Name = "productName";
            productName.Width = 150;
            // unitQty
            unitQty.HeaderText = "Qty";
            unitQty.Name = "unitQty";
            unitQty.Width = 50;
            // costPrice
            costPrice.HeaderText = "Cost";
            costPrice.Name = "costPrice";
            costPrice.Width = 60;
            // unitSellingPrice
            unitSellingPrice.HeaderText = "Price";
            unitSellingPrice.Name = "unitSellingPrice";
            unitSellingPrice.Width = 60;
            // totalPrice
            totalPrice.HeaderText = "Total";
            totalPrice.Name = "totalPrice";
            totalPrice.Width = 70;
            // profit
            profit.HeaderText = "Profit";
            profit.Name = "profit";
            profit.Width = 60;
            // barcode
            barcode.HeaderText = "Barcode";
            barcode.Name = "barcode";
            // prevQty
            prevQty.HeaderText = "In stock";
            prevQty.Name = "prevQty";
            prevQty.Width = 60;
            // currentQty
            currentQty.HeaderText = "Left";
            currentQty.Name = "currentQty";
            currentQty.Width = 60;
            // productCategory
            productCategory.HeaderText = "Category";
            productCategory.Name = "productCategory";
            // button16
            button16.Location = new Point(384, 410);
            button16.Name = "button16";
            button16.Size = new Size(100, 28);
            button16.TabIndex = 8;
            button16.Text = "Remove line";
            button16.Click += new EventHandler(button16_Click);
            // btnDeleteRow
            btnDeleteRow.Location = new Point(490, 410);
            btnDeleteRow.Name = "btnDeleteRow";
            btnDeleteRow.Size = new Size(100, 28);
            btnDeleteRow.TabIndex = 9;
            btnDeleteRow.Text = "Delete";
            btnDeleteRow.Visible = false;
            // btnHold
            btnHold.Location = new Point(596, 410);
            btnHold.Name = "btnHold";
            btnHold.Size = new Size(70, 28);
            btnHold.TabIndex = 10;
            btnHold.Text = "Hold";
            btnHold.Click += new EventHandler(Button3_Click);
            // Button8
            Button8.Location = new Point(672, 410);
            Button8.Name = "Button8";
            Button8.Size = new Size(30, 28);
            Button8.TabIndex = 11;
            Button8.Text = "<";
            Button8.Click += new EventHandler(Button8_Click);
            // txtholdinvoice
            txtholdinvoice.Location = new Point(706, 413);
            txtholdinvoice.Name = "txtholdinvoice";
            txtholdinvoice.Size = new Size(50, 23);
            txtholdinvoice.TabIndex = 12;
            txtholdinvoice.TextChanged += new EventHandler(txtholdinvoice_TextChanged);
            // Button9
            Button9.Location = new Point(760, 410);
            Button9.Name = "Button9";
            Button9.Size = new Size(30, 28);
            Button9.TabIndex = 13;
            Button9.Text = ">";
            Button9.Click += new EventHandler(Button9_Click);
            // txtreprint
            txtreprint.Location = new Point(384, 447);
            txtreprint.Name = "txtreprint";
            txtreprint.Size = new Size(100, 23);
            txtreprint.TabIndex = 14;
            txtreprint.TextChanged += new EventHandler(txtreprint_TextChanged);
            // button1
            button1.Location = new Point(490, 444);
            button1.Name = "button1";
            button1.Size = new Size(100, 28);
            button1.TabIndex = 15;
            button1.Text = "Reprint";
            button1.Click += new EventHandler(button1_Click_1);
            // numericUpDown1
            numericUpDown1.Location = new Point(596, 447);
            numericUpDown1.Maximum = 3;
            numericUpDown1.Minimum = 1;
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new Size(50, 23);
            numericUpDown1.TabIndex = 16;
            numericUpDown1.Value = 1;
            // lblPrintType
            lblPrintType.AutoSize = true;
            lblPrintType.Location = new Point(656, 450);
            lblPrintType.Name = "lblPrintType";
            // lblNoItemSold
            lblNoItemSold.AutoSize = true;
            lblNoItemSold.Location = new Point(800, 450);
            lblNoItemSold.Name = "lblNoItemSold";
            // dataGridViewInvoice
            dataGridViewInvoice.AllowUserToAddRows = false;
            dataGridViewInvoice.Location = new Point(384, 478);
            dataGridViewInvoice.Name = "dataGridViewInvoice";
            dataGridViewInvoice.ReadOnly = true;
            dataGridViewInvoice.Size = new Size(360, 230);
            dataGridViewInvoice.TabIndex = 17;
            // dataGridViewsalesitemstoprint
            dataGridViewsalesitemstoprint.AllowUserToAddRows = false;
            dataGridViewsalesitemstoprint.Location = new Point(750, 478);
            dataGridViewsalesitemstoprint.Name = "dataGridViewsalesitemstoprint";
            dataGridViewsalesitemstoprint.ReadOnly = true;
            dataGridViewsalesitemstoprint.Size = new Size(194, 230);
            dataGridViewsalesitemstoprint.TabIndex = 18;
            // comboBoxpaymentmethod
            comboBoxpaymentmethod.Items.AddRange(new object[] { "Cash", "POS", "Transfer" });
            comboBoxpaymentmethod.Location = new Point(956, 42);
            comboBoxpaymentmethod.Name = "comboBoxpaymentmethod";
            comboBoxpaymentmethod.Size = new Size(150, 24);
            comboBoxpaymentmethod.TabIndex = 19;
            comboBoxpaymentmethod.Text = "Cash";
            comboBoxpaymentmethod.SelectedIndexChanged += new EventHandler(comboBoxpaymentmethod_SelectedIndexChanged);
            // txtTotal
            txtTotal.Location = new Point(956, 72);
            txtTotal.Name = "txtTotal";
            txtTotal.Size = new Size(150, 23);
            txtTotal.TabIndex = 20;
            txtTotal.Text = "0";
            // txtAmountPayable
            txtAmountPayable.Location = new Point(1118, 72);
            txtAmountPayable.Name = "txtAmountPayable";
            txtAmountPayable.Size = new Size(150, 23);
            txtAmountPayable.TabIndex = 21;
            txtAmountPayable.Text = "0";
            // txtAmountPaid
            txtAmountPaid.Location = new Point(956, 102);
            txtAmountPaid.Name = "txtAmountPaid";
            txtAmountPaid.Size = new Size(150, 23);
            txtAmountPaid.TabIndex = 22;
            txtAmountPaid.Text = "0";
            txtAmountPaid.Click += new EventHandler(txtAmountPaid_Click);
            // txtpos1
            txtpos1.Location = new Point(1118, 102);
            txtpos1.Name = "txtpos1";
            txtpos1.Size = new Size(150, 23);
            txtpos1.TabIndex = 23;
            txtpos1.Text = "0";
            txtpos1.Click += new EventHandler(txtpos1_Click);
            // txtTransfer
            txtTransfer.Location = new Point(956, 132);
            txtTransfer.Name = "txtTransfer";
            txtTransfer.Size = new Size(150, 23);
            txtTransfer.TabIndex = 24;
            txtTransfer.Text = "0";
            txtTransfer.Click += new EventHandler(txtTransfer_Click);
            // txtBal
            txtBal.Location = new Point(1118, 132);
            txtBal.Name = "txtBal";
            txtBal.Size = new Size(150, 23);
            txtBal.TabIndex = 25;
            txtBal.Text = "0";
            // txtbal2
            txtbal2.Location = new Point(956, 162);
            txtbal2.Name = "txtbal2";
            txtbal2.Size = new Size(150, 23);
            txtbal2.TabIndex = 26;
            txtbal2.Text = "0";
            // pictureBox1
            pictureBox1.Location = new Point(1168, 162);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(100, 100);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            // txtDisplay
            txtDisplay.Font = new Font("Segoe UI", 16F);
            txtDisplay.Location = new Point(956, 270);
            txtDisplay.Name = "txtDisplay";
            txtDisplay.Size = new Size(312, 40);
            txtDisplay.TabIndex = 27;
            txtDisplay.Text = "0";
            // btn7
            btn7.Location = new Point(956, 316);
            btn7.Name = "btn7";
            btn7.Size = new Size(72, 40);
            btn7.TabIndex = 33;
            btn7.Text = "7";
            btn7.Click += new EventHandler(btn7_Click);
            // btn8
            btn8.Location = new Point(1036, 316);
            btn8.Name = "btn8";
            btn8.Size = new Size(72, 40);
            btn8.TabIndex = 34;
            btn8.Text = "8";
            btn8.Click += new EventHandler(btn8_Click);
            // btn9
            btn9.Location = new Point(1116, 316);
            btn9.Name = "btn9";
            btn9.Size = new Size(72, 40);
            btn9.TabIndex = 35;
            btn9.Text = "9";
            btn9.Click += new EventHandler(btn9_Click);
            // btnDivid
            btnDivid.Location = new Point(1196, 316);
            btnDivid.Name = "btnDivid";
            btnDivid.Size = new Size(72, 40);
            btnDivid.TabIndex = 36;
            btnDivid.Text = "/";
            btnDivid.Click += new EventHandler(btnDivid_Click);
            // btn4
            btn4.Location = new Point(956, 362);
            btn4.Name = "btn4";
            btn4.Size = new Size(72, 40);
            btn4.TabIndex = 37;
            btn4.Text = "4";
            btn4.Click += new EventHandler(btn4_Click);
            // btn5
            btn5.Location = new Point(1036, 362);
            btn5.Name = "btn5";
            btn5.Size = new Size(72, 40);
            btn5.TabIndex = 38;
            btn5.Text = "5";
            btn5.Click += new EventHandler(btn5_Click);
            // btn6
            btn6.Location = new Point(1116, 362);
            btn6.Name = "btn6";
            btn6.Size = new Size(72, 40);
            btn6.TabIndex = 39;
            btn6.Text = "6";
            btn6.Click += new EventHandler(btn6_Click);
            // btnx
            btnx.Location = new Point(1196, 362);
            btnx.Name = "btnx";
            btnx.Size = new Size(72, 40);
            btnx.TabIndex = 40;
            btnx.Text = "x";
            btnx.Click += new EventHandler(btnx_Click);
            // btn1
            btn1.Location = new Point(956, 408);
            btn1.Name = "btn1";
            btn1.Size = new Size(72, 40);
            btn1.TabIndex = 41;
            btn1.Text = "1";
            btn1.Click += new EventHandler(btn1_Click);
            // btn2
            btn2.Location = new Point(1036, 408);
            btn2.Name = "btn2";
            btn2.Size = new Size(72, 40);
            btn2.TabIndex = 42;
            btn2.Text = "2";
            btn2.Click += new EventHandler(button2_Click);
            // btn3
            btn3.Location = new Point(1116, 408);
            btn3.Name = "btn3";
            btn3.Size = new Size(72, 40);
            btn3.TabIndex = 43;
            btn3.Text = "3";
            btn3.Click += new EventHandler(btn3_Click);
            // btnMinus
            btnMinus.Location = new Point(1196, 408);
            btnMinus.Name = "btnMinus";
            btnMinus.Size = new Size(72, 40);
            btnMinus.TabIndex = 44;
            btnMinus.Text = "-";
            btnMinus.Click += new EventHandler(btnMinus_Click);
            // btn0
            btn0.Location = new Point(956, 454);
            btn0.Name = "btn0";
            btn0.Size = new Size(72, 40);
            btn0.TabIndex = 45;
            btn0.Text = "0";
            btn0.Click += new EventHandler(btn0_Click);
            // btn00
            btn00.Location = new Point(1036, 454);
            btn00.Name = "btn00";
            btn00.Size = new Size(72, 40);
            btn00.TabIndex = 46;
            btn00.Text = "00";
            btn00.Click += new EventHandler(btn00_Click);
            // btn000
            btn000.Location = new Point(1116, 454);
            btn000.Name = "btn000";
            btn000.Size = new Size(72, 40);
            btn000.TabIndex = 47;
            btn000.Text = "000";
            btn000.Click += new EventHandler(btn000_Click);
            // btnPlus
            btnPlus.Location = new Point(1196, 454);
            btnPlus.Name = "btnPlus";
            btnPlus.Size = new Size(72, 40);
            btnPlus.TabIndex = 48;
            btnPlus.Text = "+";
            btnPlus.Click += new EventHandler(btnPlus_Click);
            // button12
            button12.Location = new Point(956, 500);
            button12.Name = "button12";
            button12.Size = new Size(72, 40);
            button12.TabIndex = 49;
            button12.Text = ".";
            button12.Click += new EventHandler(button12_Click);
            // button6
            button6.Location = new Point(1036, 500);
            button6.Name = "button6";
            button6.Size = new Size(72, 40);
            button6.TabIndex = 50;
            button6.Text = "C";
            button6.Click += new EventHandler(button6_Click);
            // button4
            button4.Location = new Point(1116, 500);
            button4.Name = "button4";
            button4.Size = new Size(72, 40);
            button4.TabIndex = 51;
            button4.Text = "=";
            button4.Click += new EventHandler(button4_Click);
            // txtCompanyName
            txtCompanyName.Location = new Point(12, 430);
            txtCompanyName.Name = "txtCompanyName";
            txtCompanyName.Size = new Size(360, 24);
            txtCompanyName.TabIndex = 28;
            txtCompanyName.Text = "";
            // txtaddress
            txtaddress.Location = new Point(12, 458);
            txtaddress.Name = "txtaddress";
            txtaddress.Size = new Size(360, 40);
            txtaddress.TabIndex = 29;
            txtaddress.Text = "";
            // txtCompanyPhone
            txtCompanyPhone.Location = new Point(12, 502);
            txtCompanyPhone.Name = "txtCompanyPhone";
            txtCompanyPhone.Size = new Size(360, 24);
            txtCompanyPhone.TabIndex = 30;
            txtCompanyPhone.Text = "";
            // txtemail
            txtemail.Location = new Point(12, 530);
            txtemail.Name = "txtemail";
            txtemail.Size = new Size(360, 23);
            txtemail.TabIndex = 31;
            // lblcompanyname
            lblcompanyname.AutoSize = true;
            lblcompanyname.Location = new Point(956, 560);
            lblcompanyname.Name = "lblcompanyname";
            // lbladdress
            lbladdress.AutoSize = true;
            lbladdress.Location = new Point(956, 580);
            lbladdress.Name = "lbladdress";
            // lblphonenumber
            lblphonenumber.AutoSize = true;
            lblphonenumber.Location = new Point(956, 600);
            lblphonenumber.Name = "lblphonenumber";
            // lblstaff
            lblstaff.AutoSize = true;
            lblstaff.Location = new Point(956, 630);
            lblstaff.Name = "lblstaff";
            lblstaff.Text = "Staff";
            // lblbranch
            lblbranch.AutoSize = true;
            lblbranch.Location = new Point(1118, 630);
            lblbranch.Name = "lblbranch";
            lblbranch.Text = "Main Store";
            // lbldatabasename
            lbldatabasename.BorderStyle = BorderStyle.None;
            lbldatabasename.CharacterCasing = CharacterCasing.Lower;
            lbldatabasename.Enabled = false;
            lbldatabasename.Location = new Point(956, 655);
            lbldatabasename.Name = "lbldatabasename";
            lbldatabasename.Size = new Size(312, 21);
            lbldatabasename.TabIndex = 32;
            // printDocument1
            printDocument1.PrintPage += new PrintPageEventHandler(printDocument1_PrintPage);
            // printDocument2
            printDocument2.PrintPage += new PrintPageEventHandler(printDocument2_PrintPage);
            // Sales
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1280, 720);
            Controls.AddRange(new Control[] {
                ToolStrip1, txtSearchItem, txtSearchProduct, btnBarcode, lblitemcheck, lblGroup, dataGridViewUnitStock,
                txtcusomer, txtInvoiceNo, DataGridViewChart, button16, btnDeleteRow, btnHold, Button8, txtholdinvoice, Button9,
                txtreprint, button1, numericUpDown1, lblPrintType, lblNoItemSold, dataGridViewInvoice, dataGridViewsalesitemstoprint,
                comboBoxpaymentmethod, txtTotal, txtAmountPayable, txtAmountPaid, txtpos1, txtTransfer, txtBal, txtbal2, pictureBox1,
                txtDisplay, btn7, btn8, btn9, btnDivid, btn4, btn5, btn6, btnx, btn1, btn2, btn3, btnMinus, btn0, btn00, btn000, btnPlus,
                button12, button6, button4, txtCompanyName, txtaddress, txtCompanyPhone, txtemail, lblcompanyname, lbladdress,
                lblphonenumber, lblstaff, lblbranch, lbldatabasename });
            Name = "Sales";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Sales";
            Load += new EventHandler(Sales_Load);
            ToolStrip1.ResumeLayout(false);
            ToolStrip1.PerformLayout();
            ((ISupportInitialize)dataGridViewUnitStock).EndInit();
            ((ISupportInitialize)DataGridViewChart).EndInit();
            ((ISupportInitialize)numericUpDown1).EndInit();
            ((ISupportInitialize)dataGridViewInvoice).EndInit();
            ((ISupportInitialize)dataGridViewsalesitemstoprint).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
