namespace Maryblyt71.Core
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// Holds the data file
   /// </summary>
   public class DataFile
   {
      /// <summary>
      /// The filename
      /// </summary>
      private string _filename;

      /// <summary>
      /// Indicates if the data has been saved since it's last update
      /// </summary>
      private bool _isDirty;

      /// <summary>
      /// The _model thresholds.
      /// </summary>
      private ModelThresholds _ModelThresholds;

      /// <summary>
      /// The _ records.
      /// </summary>
      private SortedList<int, InputRecord> _Records = new SortedList<int, InputRecord>();

      /// <summary>
      /// The _ season properties.
      /// </summary>
      private SeasonProperties _SeasonProperties;

      /// <summary>
      /// Occurs when [data file saved].
      /// </summary>
      public event EventHandler<DataSavedEventArgs> DataFileSaved;

      /// <summary>
      /// Occurs when [data removed].
      /// </summary>
      public event EventHandler<DataRemovedEventArgs> DataRemoved;

      /// <summary>
      /// Occurs when [data updated].
      /// </summary>
      public event EventHandler<DataUpdatedEventArgs> DataUpdated;

      /// <summary>
      /// Occurs when [dirty status changed].
      /// </summary>
      public event EventHandler DirtyStatusChanged;

      /// <summary>
      /// Occurs when [finished loading].
      /// </summary>
      public event EventHandler FinishedLoading;

      /// <summary>
      /// Occurs when [new data file].
      /// </summary>
      public event EventHandler NewDataFile;

      /// <summary>
      /// Occurs when [properties changed].
      /// </summary>
      public event EventHandler PropertiesChanged;

      /// <summary>
      /// Gets name of the file.
      /// </summary>
      public string Filename => this._filename;

      /// <summary>
      /// Gets a value indicating whether this instance is dirty.
      /// </summary>
      public bool IsDirty => this._isDirty;

      /// <summary>
      /// Gets the model thresholds.
      /// </summary>
      /// <value>The model thresholds.</value>
      public ModelThresholds ModelThresholds => this._ModelThresholds;

      /// <summary>
      /// Gets the records.
      /// </summary>
      public IList<InputRecord> Records => this._Records.Values;

      /// <summary>
      /// Gets the season properties.
      /// </summary>
      public SeasonProperties SeasonProperties => this._SeasonProperties;

      /// <summary>
      /// Creates the new.
      /// </summary>
      public void CreateNew()
      {
         // CreateNew keeps the existing ModelThresholds. They stay in place until a load or
         // SetSeasonProperties replaces them.
         this._Records.Clear();
         this._filename = null;
         this._SeasonProperties = new SeasonProperties();

         if (this.NewDataFile != null)
         {
            this.NewDataFile(this, new EventArgs());
         }
      }

      /// <summary>
      /// Loads the file.
      /// </summary>
      public void LoadFile(string file)
      {
         this.LoadFile(file, true);
      }

      /// <summary>
      /// Loads the data from file.  Does NOT set the file!  This is so we can export to that file type.
      /// </summary>
      /// <param name="file">The file.</param>
      public void LoadFromFile(string file)
      {
         // LoadFromFile reads a file without adopting its name, so a later Save still writes to
         // the current file.
         this.LoadFile(file, false);
      }

      /// <summary>
      /// Removes the data.
      /// </summary>
      /// <param name="id">The id.</param>
      public void RemoveData(int id)
      {
         // Removing an unknown id does nothing: no dirty flag and no event.
         if (this._Records.ContainsKey(id))
         {
            this._Records.Remove(id);
            this.SetDirty();

            if (this.DataRemoved != null)
            {
               DataRemovedEventArgs args = new DataRemovedEventArgs();
               this.DataRemoved(this, args);
            }
         }
      }

      /// <summary>
      /// Saves this instance.
      /// </summary>
      public void Save()
      {
         // This requires a file name. After CreateNew the name is null, and the settings path
         // becomes just ".props".
         FileWriter.WriteFile(this, this._filename);
         SettingsWriter.WriteSettings(this._SeasonProperties, this._ModelThresholds, this._filename + ".props");
         this.SetClean();

         if (this.DataFileSaved != null)
         {
            DataSavedEventArgs args = new DataSavedEventArgs();
            args.SaveFileName = this._filename;

            this.DataFileSaved(this, args);
         }
      }

      /// <summary>
      /// Saves the specified file.
      /// </summary>
      /// <param name="file">The file.</param>
      public void Save(string file)
      {
         this.Save(file, false);
      }

      /// <summary>
      /// Saves a copy of this file to another file.  Doesn't change the dirty status of the file
      /// </summary>
      /// <param name="file">The file.</param>
      public void SaveCopy(string file)
      {
         // A copy is written but the current file name and the dirty flag are left as they are.
         this.Save(file, true);
      }

      /// <summary>
      /// Sets the dirty.
      /// </summary>
      public void SetDirty()
      {
         // DirtyStatusChanged is raised only when the dirty state actually flips.
         if (this._isDirty == false)
         {
            this._isDirty = true;

            if (this.DirtyStatusChanged != null)
            {
               this.DirtyStatusChanged(this, new EventArgs());
            }
         }
      }

      /// <summary>
      /// Sets the season properties.
      /// </summary>
      /// <param name="props">The props.</param>
      public void SetSeasonProperties(SeasonProperties props)
      {
         // Setting equal properties again neither marks the file dirty nor raises
         // PropertiesChanged.
         if (this._SeasonProperties == null || !this._SeasonProperties.IsEqual(props))
         {
            this._SeasonProperties = props;
            this.SetDirty();

            if (this.PropertiesChanged != null)
            {
               this.PropertiesChanged(this, new EventArgs());
            }
         }

         // Thresholds are created only if none exist. A later change of season type does not
         // rebuild them.
         if (this._ModelThresholds == null)
         {
            this._ModelThresholds = new ModelThresholds(this._SeasonProperties.SeasonType);
         }
      }

      /// <summary>
      /// Updates the data.
      /// </summary>
      /// <param name="records">The records.</param>
      public void UpdateData(ICollection<InputRecord> records)
      {
         foreach (InputRecord record in records)
         {
            // Records are keyed by RecordId, so a duplicate id replaces the stored record instead
            // of adding one.
            this._Records[record.RecordId] = record;
         }

         this.SetDirty();

         if (this.DataUpdated != null)
         {
            DataUpdatedEventArgs args = new DataUpdatedEventArgs();
            this.DataUpdated(this, args);
         }
      }

      /// <summary>
      /// Loads the file.
      /// </summary>
      /// <param name="file">The file.</param>
      /// <param name="switchToFile">if set to <c>true</c> [switch to file].</param>
      private void LoadFile(string file, bool switchToFile)
      {
         if (switchToFile)
         {
            // CreateNew raises NewDataFile before any data is read.
            this.CreateNew();
         }
         else
         {
            this._Records.Clear();
            this._SeasonProperties = new SeasonProperties();
         }

         // Reading settings replaces the SeasonProperties created just above. Default thresholds
         // are used when no .props file exists.
         SettingsReader.ReadSettings(file + ".props", out this._SeasonProperties, out this._ModelThresholds);
         V7FileReader reader = new V7FileReader();
         IList<InputRecord> records = reader.ReadFile(file);

         foreach (InputRecord record in records)
         {
            // Records sharing a RecordId collapse to the last one read.
            this._Records[record.RecordId] = record;
         }

         if (switchToFile)
         {
            this._filename = file;
         }

         // A freshly loaded file is clean even though the loading steps touched the records.
         this.SetClean();

         if (this.FinishedLoading != null)
         {
            this.FinishedLoading(this, new EventArgs());
         }
      }

      /// <summary>
      /// Saves the specified file.
      /// </summary>
      /// <param name="file">The file.</param>
      /// <param name="saveCopy">if set to <c>true</c> to save this to a new file.</param>
      private void Save(string file, bool saveCopy)
      {
         FileWriter.WriteFile(this, file);
         SettingsWriter.WriteSettings(this._SeasonProperties, this._ModelThresholds, file + ".props");

         if (!saveCopy)
         {
            // Saving under a new name adopts that name and raises PropertiesChanged.
            this.SetFile(file);

            this.SetClean();
         }

         if (this.DataFileSaved != null)
         {
            DataSavedEventArgs args = new DataSavedEventArgs();
            args.SaveFileName = file;

            this.DataFileSaved(this, args);
         }
      }

      /// <summary>
      /// Sets the clean.
      /// </summary>
      private void SetClean()
      {
         if (this._isDirty == true)
         {
            this._isDirty = false;

            if (this.DirtyStatusChanged != null)
            {
               this.DirtyStatusChanged(this, new EventArgs());
            }
         }
      }

      /// <summary>
      /// Sets the file.
      /// </summary>
      /// <param name="file">The file.</param>
      private void SetFile(string file)
      {
         this._filename = file;

         if (this.PropertiesChanged != null)
         {
            this.PropertiesChanged(this, new EventArgs());
         }
      }
   }
}
