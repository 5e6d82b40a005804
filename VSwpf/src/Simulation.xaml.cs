/*
 * Simulates a small decimal accumulator machine in a WPF window. Source rows in a 100-row grid
 * hold a label, op name, reference and comment. Compile assembles them into signed numbers in the
 * memory cells after each committed edit, load, clear or reset. Step fetches the cell at the
 * program counter, takes its hundreds as the op code and its last two digits as the operand, and
 * updates the accumulator, carry, program counter, call stack, input selection and output text.
 * Run repeats Step on the UI thread and pumps the dispatcher each time, so a Stop click is seen; a
 * halt or a bad instruction sets Stop.
 */
using AAClassLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace VSwpf
{
    /// <summary>
    /// Interaction logic for Simulation.xaml
    /// </summary>
    public partial class Simulation : Window
    {
        /// <summary>
        /// Holds the file last saved or loaded; while it is null, Compile keeps the Save button
        /// disabled.
        /// </summary>
        private string path;
        /// <summary>
        /// Each value becomes the hundreds part of an assembled instruction, and a negative value
        /// makes the whole word negative. For example st is -3, so "st 12" becomes -312. The
        /// extended value 9 marks the 9xx words, whose last digits select an ExtendedOpCodes entry.
        /// </summary>
        enum OpCodes { h = 0, a = 1, s = -1, ai = 2, si = -2, l = 3, st = -3, li = 4, ac = 5, sb = -5, jm = -6, j = 6, jc = -7, jz = 7, cl = 8, extended = 9 };
        /// <summary>
        /// Counting on from rd = 1 makes wr 2 and r 3, so the assembled words are 901, 902 and 903.
        /// </summary>
        enum ExtendedOpCodes { rd = 1, wr, r };
        /// <summary>
        /// Maps each op name to its number; Compile reads it to assemble rows, and the editor reads
        /// it to reject unknown op names.
        /// </summary>
        private Dictionary<string, int> instructions = new Dictionary<string, int>();
        public Simulation()
        {
            InitializeComponent();
            // Child i of Memory is address i; Step, Compile and the focus handlers all index cells
            // this way.
            for (var i = 0; i < Memory.Columns * Memory.Rows; i++)
            {
                ExtTextBox cell = new ExtTextBox();
                cell.Opacity = 0.85;
                cell.VerticalContentAlignment = VerticalAlignment.Center;
                cell.Margin = new Thickness(1);
                Memory.Children.Add(cell);
            }
            // The program's 100 rows line up with memory, so row i is assembled into cell i.
            SourceProgram.ItemsSource = new Program();
            InputGridView.ItemsSource = new InputData();
            EmitOpCode(OpCodes.h, "h", "Halt");
            EmitOpCode(OpCodes.a, "a", "Add");
            EmitOpCode(OpCodes.s, "s", "Subtract");
            EmitOpCode(OpCodes.ai, "ai", "Add Immediate");
            EmitOpCode(OpCodes.si, "si", "Subtract Immediate");
            EmitOpCode(OpCodes.l, "l", "Load");
            EmitOpCode(OpCodes.st, "st", "Store");
            EmitOpCode(OpCodes.li, "li", "Load Immediate");
            EmitOpCode(OpCodes.ac, "ac", "Add with carry");
            EmitOpCode(OpCodes.sb, "sb", "Subtract with borrow");
            EmitOpCode(OpCodes.jm, "jm", "Jump minus");
            EmitOpCode(OpCodes.j, "j", "Jump");
            EmitOpCode(OpCodes.jc, "jc", "Jump Carry");
            EmitOpCode(OpCodes.jz, "jz", "Jump zero");
            EmitOpCode(OpCodes.cl, "cl", "Call");

            EmitExtended(ExtendedOpCodes.rd, "rd", "Read");
            EmitExtended(ExtendedOpCodes.wr, "wr", "Write");
            EmitExtended(ExtendedOpCodes.r, "r", "Return");
            // The relative name is resolved against the current directory; if no file is found,
            // the help pane stays empty.
            if (System.IO.File.Exists("howto.rtf"))
            {
                using (System.IO.FileStream fs = System.IO.File.Open("howto.rtf", System.IO.FileMode.Open))
                {
                    TextRange range = new TextRange(HowTo.Document.ContentStart, HowTo.Document.ContentEnd);
                    range.Load(fs, DataFormats.Rtf);
                }
            }
        }
        private void Emit(int opNumber, string opName, string opDescription)
        {
            // Dictionary.Add throws on a repeated name, so op names must be unique. The
            // description is shown with the number and name on the Op Codes tab.
            instructions.Add(opName, opNumber);
            OpCodeListView.Items.Add(opNumber + " " + opName + " " + opDescription);
        }
        private void EmitOpCode(OpCodes opNumber, string opName, string opDescription)
        {
            Emit((int)opNumber, opName, opDescription);
        }
        private void EmitExtended(ExtendedOpCodes number, string opName, string opDescription)
        {
            // For example rd gives 901, which Step divides into hundreds 9 (extended) and operand
            // 1 (rd).
            Emit(900 + (int)number, opName, opDescription);
        }

        private int Accumulator
        {
            get
            {
                return AccTextBox.Value;
            }
            set
            {
                // Carry is set when the value reaches 1000 in either direction, and only the C#
                // remainder is kept. For example 999 + 5 = 1004 sets carry and shows 4, and -1004
                // sets carry and shows -4.
                CarryCheckBox.IsChecked = (Math.Abs(value) >= 1000);
                AccTextBox.Text = Convert.ToString(value % 1000);
            }
        }
        private bool stop;
        private bool Stop
        {
            get
            {
                return stop;
            }
            set
            {
                stop = value;
                // The button colour shows whether the machine is stopped.
                StopButton.Background = new SolidColorBrush(stop ? Colors.DarkGoldenrod : Colors.White);
            }
        }
        private int Carry()
        {
            return (CarryCheckBox.IsChecked ?? false) ? 1 : 0;
        }
        private void DoEvents()
        {
            // Invoke waits until this empty delegate runs at Background priority, and queued work
            // of higher priority, such as input and rendering, runs first. This is how a Stop
            // click gets handled during Run.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
        }
        /// <summary>
        /// Returns false when already stopped or when the instruction halts or is invalid; in that
        /// case Stop is set and the program counter is left on the failing word.
        /// </summary>
        private bool Step()
        {
            DoEvents();
            if (Stop)
            {
                return false;
            }
            bool OK = true;
            int Where = PCExtTextBox.Value;
            // The counter is advanced before the instruction runs, and 99 wraps to 0. Jumps and
            // calls then overwrite it, and cl saves this next address as its return point.
            PCExtTextBox.Value = (PCExtTextBox.Value + 1) % 100;
            ExtTextBox CurrentLoc = (ExtTextBox)Memory.Children[Where];
            CurrentLoc.Background = new SolidColorBrush(Colors.Azure);
            int instruction = CurrentLoc.Value;
            // C# division truncates toward zero, so -312 gives -3 (st) with operand 12, and 901
            // gives 9 (extended) with operand 1.
            OpCodes theOpCode = (OpCodes)(instruction / 100);
            int operand = Math.Abs(instruction % 100);
            // The operand cell is read for every instruction, including immediates and jumps that
            // only use the operand number.
            ExtTextBox OtherLoc = (ExtTextBox)Memory.Children[operand];
            int memoryVal = OtherLoc.Value;
            switch (theOpCode)
            {
                case OpCodes.a:
                    Accumulator += memoryVal;
                    break;
                case OpCodes.s:
                    Accumulator -= memoryVal;
                    break;
                case OpCodes.ai:
                    Accumulator += operand;
                    break;
                case OpCodes.si:
                    Accumulator -= operand;
                    break;
                case OpCodes.l:
                    Accumulator = memoryVal;
                    break;
                case OpCodes.st:
                    OtherLoc.Value = Accumulator;
                    break;
                case OpCodes.li:
                    Accumulator = operand;
                    break;
                case OpCodes.ac:
                    // Carry() reads the flag left by the previous operation before the setter
                    // works it out again for this result.
                    Accumulator += memoryVal + Carry();
                    break;
                case OpCodes.sb:
                    Accumulator -= memoryVal + Carry();
                    break;
                case OpCodes.jm:
                    if (Accumulator < 0)
                    {
                        PCExtTextBox.Value = operand;
                    }
                    break;
                case OpCodes.j:
                    PCExtTextBox.Value = operand;
                    break;
                case OpCodes.jc:
                    if (Carry() != 0)
                    {
                        PCExtTextBox.Value = operand;
                    }
                    break;
                case OpCodes.jz:
                    if (Accumulator == 0)
                    {
                        PCExtTextBox.Value = operand;
                    }
                    break;
                case OpCodes.cl:
                    // Pushes by shifting each slot down one place, so the value in the last slot
                    // is lost. Slot 0 then gets the already advanced counter, which is the return
                    // address.
                    for (int i = CallStack.Children.Count - 1; i > 0; i--)
                    {
                        ExtTextBox ei = (ExtTextBox)CallStack.Children[i];
                        ExtTextBox ej = (ExtTextBox)CallStack.Children[i - 1];
                        ei.Value = ej.Value;
                    }
                    ((ExtTextBox)CallStack.Children[0]).Value = PCExtTextBox.Value;
                    PCExtTextBox.Value = operand;
                    break;
                case OpCodes.extended:
                    switch ((ExtendedOpCodes)operand)
                    {
                        case ExtendedOpCodes.rd:
                            // Reads the selected input row, then moves the selection down so the
                            // next rd gets the following row.
                            InputLine theLine = InputGridView.SelectedItem as InputLine;
                            if (theLine != null)
                            {

                                Accumulator = Convert.ToInt16(theLine.Data);
                                ++InputGridView.SelectedIndex;
                                // Returns before the final step that turns the next cell yellow;
                                // the program counter has already been advanced.
                                return true;
                            }
                            else
                            {
                                OK = false;
                            }
                            break;
                        case ExtendedOpCodes.wr:
                            OutputTextBox.AppendText(Accumulator.ToString() + "\n");
                            break;
                        case ExtendedOpCodes.r:
                            // Pops slot 0 into the counter and shifts the other slots up; the last
                            // slot keeps its value.
                            PCExtTextBox.Value = ((ExtTextBox)CallStack.Children[0]).Value;
                            for (int i = 0; i < CallStack.Children.Count - 1; i++)
                            {
                                ExtTextBox ei = (ExtTextBox)CallStack.Children[i];
                                ExtTextBox ej = (ExtTextBox)CallStack.Children[i + 1];
                                ei.Value = ej.Value;
                            }
                            break;
                        default:
                            OK = false;
                            break;
                    }
                    break;
                // Also catches h (0): any word whose hundreds part is 0 halts, and so does an
                // empty cell, which assembles to 0.
                default:
                    OK = false;
                    break;
            }
            if (!OK)
            {
                // Puts the counter back on the halting or failing word, so pressing Run again
                // stops at the same place.
                PCExtTextBox.Value = Where;
                Stop = true;
            }
            // Marks the next instruction in yellow. Cells already run stay azure until the source
            // grid loses focus and every cell is repainted white.
            ExtTextBox pc = (ExtTextBox)Memory.Children[PCExtTextBox.Value];
            pc.Background = new SolidColorBrush(Colors.Yellow);
            return OK;
        }
        /// <summary>
        /// The row must be between 0 and 99, which holds because the counter is kept in that range
        /// by the modulo and by two-digit operands.
        /// </summary>
        private void SelectRow(int row)
        {
            SourceProgram.UnselectAllCells();
            SourceProgram.SelectedItem = SourceProgram.Items[row];
        }
        private void SelectRow()
        {
            SelectRow(PCExtTextBox.Value);
        }
        private void Memory_GotFocus(object sender, RoutedEventArgs e)
        {
            for (var i = 0; i < Memory.Children.Count; i++)
            {
                if (Memory.Children[i].IsFocused)
                {
                    SelectRow(i);
                    break;
                }
            }
        }
        private void SourceProgram_GotFocus(object sender, RoutedEventArgs e)
        {
            var theGrid = (DataGrid)sender;
            var current = theGrid.CurrentItem as LineOfCode;
            if (current != null)
            {
                ((ExtTextBox)Memory.Children[Convert.ToInt32(current.Loc)]).Background = new SolidColorBrush(Colors.Aqua);
            }
        }
        private void SourceProgram_LostFocus(object sender, RoutedEventArgs e)
        {
            Compile();
            for (var i = 0; i < Memory.Columns * Memory.Rows; i++)
            {
                ((ExtTextBox)Memory.Children[i]).Background = new SolidColorBrush(Colors.White);
            }
        }
        private void UpdateDisplay()
        {
            // LineOfCode raises no change notifications. Scrolling to the last row and back to the
            // first, pumping the dispatcher after each move, makes the grid lay out its rows again
            // so values changed in code show up.
            SourceProgram.SelectedItem = SourceProgram.Items[99];
            SourceProgram.ScrollIntoView(SourceProgram.SelectedItem);
            DoEvents();
            SourceProgram.SelectedItem = SourceProgram.Items[0];
            SourceProgram.ScrollIntoView(SourceProgram.SelectedItem);
            DoEvents();
        }
        private void PCExtTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            SelectRow();
        }
        private void RunButton_Click(object sender, RoutedEventArgs e)
        {
            SourceProgram.SelectedItem = SourceProgram.Items[PCExtTextBox.Value];
            Stop = false;
            // Step pumps the dispatcher on each pass, so a Stop click, a halt or a bad instruction
            // ends this loop.
            while (!Stop)
            {
                Step();
                SelectRow();
            }
        }
        private void StepButton_Click(object sender, RoutedEventArgs e)
        {
            SourceProgram.SelectedItem = SourceProgram.Items[PCExtTextBox.Value];
            Stop = false;
            Step();
            SelectRow();
        }
        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            Stop = true;
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            PCExtTextBox.Value = 0;
            InputGridView.SelectedIndex = 0;
            for (var i = 0; i < CallStack.Children.Count; i++)
            {
                ((ExtTextBox)CallStack.Children[i]).Value = 0;
            }
            // Setting 0 also clears carry, since 0 is below 1000.
            Accumulator = 0;
            Stop = false;
            // The Save As button is enabled only when the last Compile found content. Compiling
            // again rewrites every cell from source, which undoes values that st stored during a
            // run.
            if (SaveAsButton.IsEnabled)
            {
                Compile();
            }
            SelectRow();
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            tabControl1.SelectedItem = SourceProgramTabItem;
            if (MessageBox.Show("Delete all the source code", "Clear", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                for (var i = 0; i < SourceProgram.Items.Count; i++)
                {
                    ((LineOfCode)SourceProgram.Items[i]).clear();
                }
                UpdateDisplay();
                Compile();
            }
        }
        /// <summary>
        /// An empty string counts as a label, so clearing a cell is accepted. Otherwise the first
        /// character must be a letter and the rest letters or digits: "loop2" passes and "2loop"
        /// fails.
        /// </summary>
        private bool IsLabel(string text)
        {
            char[] letters = text.ToCharArray();
            if (letters.Length == 0)
            {
                return true;
            }
            if (!Char.IsLetter(letters[0]))
            {
                return false;
            }
            for (var i = 1; i < letters.Length; i++)
            {
                if(!char.IsLetterOrDigit(letters[i]))
                {
                    return false;
                }
            }
            return true;
        }
        private void SourceProgram_CommittingEdit(object sender, DataGridRowEditEndingEventArgs e)
        {
            var theGrid = (DataGrid)sender;
            LineOfCode current = (LineOfCode)theGrid.CurrentItem;
            if (current == null)
            {
                return;
            }
            // Display index 0 is the label column, 1 the op code column and 2 the reference
            // column.
            var CurrentCell = theGrid.CurrentColumn.DisplayIndex;
            switch (CurrentCell)
            {
                case 0:
                    if (current.Label.Trim(' ').Length > 0)
                    {
                        if(!IsLabel(current.Label))
                        {
                            current.Label = "";
                            break;
                        }
                        // Compares Loc so the edited row does not match itself; a duplicate label
                        // is cleared and reported.
                        foreach (LineOfCode checkRow in theGrid.Items)
                        {
                            if (checkRow.Loc != current.Loc && checkRow.Label == current.Label)
                            {
                                current.Label = "";
                                MessageBox.Show("Duplicate name");
                                break;
                            }
                        }
                    }
                    break;
                case 1:
                    if (!instructions.Keys.Contains(current.OpCode))
                    {
                        current.OpCode = "";
                    }
                    break;
            }
            // The reference is checked again after an op code edit, because the allowed range
            // depends on whether the row has an op code.
            if ((CurrentCell == 1 || CurrentCell == 2) && current.Reference.Length > 0)
            {
                try
                {
                    // Convert.ToInt16 throws on text that is not a number and on values outside
                    // the short range. For example "40000" overflows, then fails IsLabel because
                    // it starts with a digit, so it is cleared.
                    int convertedReference = Convert.ToInt16(current.Reference);
                    if (current.OpCode == "")
                    {
                        // A row with no op code is a data word and may hold -999 to 999. A row
                        // with an op code needs a two-digit address, 0 to 99.
                        if (convertedReference < -999 || convertedReference > 999)
                        {
                            current.Reference = "";
                        }
                    }
                    else
                    {
                        if (convertedReference < 0 || convertedReference > 99)
                        {
                            current.Reference = "";
                        }
                    }
                }
                catch (Exception)
                {
                    if(!IsLabel(current.Reference))
                    {
                        current.Reference = "";
                    }
                }
            }
            theGrid.CurrentItem = current;
            Compile();
        }

        private void Compile()
        {
            // Runs in two passes so that a label can be used before the row that defines it.
            var labels = new Dictionary<string, int>();
            var any = false;
            SourceProgram.UnselectAllCells();
            for (var i = 0; i < SourceProgram.Items.Count; i++)
            {
                var current = (LineOfCode)SourceProgram.Items[i];
                if (current.Label != "")
                {
                    // Duplicate labels are rejected while editing; loading a file does not check
                    // this, so on a repeat the last row with the label wins.
                    labels[current.Label] = i;
                    any = true;
                }
                // Rows with only an op code or a reference also count as content for enabling the
                // buttons.
                any |= ("" != (current.OpCode + current.Reference));
            }
            for (var i = 0; i < SourceProgram.Items.Count; i++)
            {
                int ReferenceValue = 0;
                LineOfCode current = (LineOfCode)SourceProgram.Items[i];
                string referenceString = current.Reference;
                if (referenceString != "")
                {
                    try
                    {
                        // A label name is tried before a number; a reference that is neither stays
                        // 0 when the conversion throws.
                        if (labels.ContainsKey(referenceString))
                        {
                            ReferenceValue = labels[referenceString];
                        }
                        else
                        {
                            ReferenceValue = Convert.ToInt16(referenceString);
                        }
                    }
                    catch (Exception) { }
                }
                string opString = current.OpCode;
                int opValue = 0;
                if (opString != "" && instructions.ContainsKey(opString))
                {
                    opValue = instructions[opString];
                }
                int final = 0;
                // Worked example: st (-3) with reference 12 gives 3 * 100 + 12 = 312, then -312. A
                // data row has op value 0, so its word is just the reference, for example -45.
                if (opValue < 900)
                {
                    final = Math.Abs(opValue) * 100 + ReferenceValue;
                    final *= opValue >= 0 ? 1 : -1;
                }
                else
                {
                    // Extended ops ignore the reference and use their 9xx value as the whole word.
                    final = opValue;
                }
                ((ExtTextBox)Memory.Children[i]).Value = final;
            }
            // Save needs both content and a known path; Save As and Clear only need content.
            SaveButton.IsEnabled = any && path != null;
            ClearButton.IsEnabled = any;
            SaveAsButton.IsEnabled = any;
        }
        private void WriteFile(string thePath)
        {
            path = thePath;
            using (var writer = new System.IO.StreamWriter(path))
            {
                foreach (LineOfCode theLine in SourceProgram.Items)
                {
                    // A row with all four fields empty gives ":_;", of length 3, and is not
                    // written. Labels and op names are letters and digits, so these separators can
                    // be split apart again when loading.
                    string s = theLine.Label + ":" + theLine.OpCode + "_" + theLine.Reference + ";" + theLine.Comment;
                    if (s.Length != 3)
                    {
                        writer.WriteLine(theLine.Loc + " " + s);
                    }
                }
            }
        }
        private void SaveAsButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.SaveFileDialog();
            if (dlg.ShowDialog().GetValueOrDefault(false))
            {
                path = dlg.FileName;
                WriteFile(path);
            }
        }

        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Multiselect = false;
            if (dlg.ShowDialog().GetValueOrDefault(false))
            {
                path = dlg.FileName;
                using (var sr = new System.IO.StreamReader(path))
                {
                    for (var i = 0; i < SourceProgram.Items.Count; i++)
                    {
                        ((LineOfCode)SourceProgram.Items[i]).clear();
                    }
                    while (!sr.EndOfStream)
                    {
                        // Splits on space, colon, underscore and semicolon into at most five
                        // parts, so the comment keeps its own separators. For example "05
                        // loop:a_ten;add ten" gives 05, loop, a, ten and "add ten".
                        string[] splitLine = sr.ReadLine().Split(" :_;".ToCharArray(), 5);
                        try
                        {
                            // A line whose first part is not a number is skipped by the empty
                            // catch, as is one with an index outside 0 to 99.
                            int index = Convert.ToInt32(splitLine[0]);
                            if (index >= 0 && index <= 99)
                            {
                                LineOfCode line = (LineOfCode)SourceProgram.Items[index];
                                line.Label = splitLine[1];
                                line.OpCode = splitLine[2];
                                line.Reference = splitLine[3];
                                line.Comment = splitLine[4];
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            // These run even when the dialog is cancelled; the grid is then refreshed and compiled
            // without changes.
            UpdateDisplay();
            Compile();
        }
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
                WriteFile(path);
        }
    }
    #region models
    /// <summary>
    /// Holds exactly 100 rows whose Loc values are "00" to "99", matching the row indexes.
    /// </summary>
    public class Program : System.Collections.ObjectModel.ObservableCollection<LineOfCode>
    {
        public Program()
        {
            for (var i = 0; i < 100; i++)
            {
                this.Add(new LineOfCode(i));
            }
        }
    }
    /// <summary>
    /// A plain source row. Its properties raise no change events, which is why code that changes
    /// them calls UpdateDisplay afterwards.
    /// </summary>
    public class LineOfCode
    {
        public void clear()
        {
            Label = "";
            OpCode = "";
            Reference = "";
            Comment = "";
        }
        private string location;
        public string Loc
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }
        private string label = "";
        public string Label
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
            }
        }
        private string opcode = "";
        public string OpCode
        {
            get
            {
                return opcode;
            }
            set
            {
                opcode = value;
            }
        }
        private string reference = "";
        public string Reference
        {
            get
            {
                return reference;
            }
            set
            {
                reference = value;
            }
        }
        private string comment = "";
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }
        }
        public LineOfCode(int a)
        {
            // The two-digit string is parsed back to an int when the row's memory cell is
            // highlighted, and compared when checking for duplicate labels.
            Loc = a.ToString("D2");
        }
    }
    /// <summary>
    /// Starts with one empty row, so the input grid shows an editable line from the start.
    /// </summary>
    public class InputData : System.Collections.ObjectModel.ObservableCollection<InputLine>
    {
        public InputData()
        {
            this.Add(new InputLine());
        }
    }
    public class InputLine
    {
        /// <summary>
        /// Stays null until the setter runs; Convert.ToInt16 turns a null string into 0 when rd
        /// reads it.
        /// </summary>
        private string data;
        public string Data
        {
            get
            {
                return data;
            }
            set
            {
                int tempInt;
                // Unparsable text and numbers of magnitude 1000 or more become "0", so rd can
                // always convert the row.
                if (Int32.TryParse(value, out tempInt) && Math.Abs(tempInt) < 1000)
                {
                    data = value;
                }
                else
                {
                    data = "0";
                }
            }
        }
    }
    #endregion
}
