/*
 * Holds a season's input records in memory, keyed and ordered by record id, together with its
 * season properties and model thresholds, and raises events when that state changes. Loading
 * clears the records, reads settings from the data path plus ".props" and reads the records
 * through a V7FileReader; saving writes both files the same way. UpdateData, RemoveData and
 * SetSeasonProperties mark the file dirty, load and save mark it clean, and DirtyStatusChanged
 * fires only when that flag actually flips.
 */
using System;
using System.Collections.Generic;

namespace Maryblyt7.Core
{
public class DataUpdatedEventArgs : EventArgs
{
    public DataUpdatedEventArgs()
    {
    }
}

public class DataRemovedEventArgs : EventArgs
{
    public DataRemovedEventArgs()
    {
    }
}

public class DataSavedEventArgs : EventArgs
{
    public string SaveFileName;

    public DataSavedEventArgs()
    {
    }
}

public class DataFile
{
    /// <summary>
    /// SortedList keeps Records in ascending RecordId order, and a record whose id is already
    /// present replaces the old one instead of adding a second entry.
    /// </summary>
    private SortedList<int, InputRecord> _Records = new SortedList<int, InputRecord>();

    public event EventHandler<DataRemovedEventArgs> DataRemoved;

    public event EventHandler<DataUpdatedEventArgs> DataUpdated;

    public event EventHandler<DataSavedEventArgs> DataFileSaved;

    public event EventHandler NewDataFile;

    public event EventHandler PropertiesChanged;

    public event EventHandler DirtyStatusChanged;

    public event EventHandler FinishedLoading;

    private SeasonProperties _SeasonProperties;

    private ModelThresholds _ModelThresholds;

    private bool _isDirty = false;
    private string _filename = null;

    public string Filename
    {
        get
        {
            return _filename;
        }
    }

    #region State stuff
    /// <summary>
    /// Raises DirtyStatusChanged only on the clean-to-dirty transition, so a run of edits produces
    /// a single notification.
    /// </summary>
    public void SetDirty()
    {
        if (!_isDirty)
        {
            _isDirty = true;

            if (DirtyStatusChanged != null)
                DirtyStatusChanged(this, new EventArgs());

        }
    }

    private void SetClean()
    {
        if (_isDirty)
        {
            _isDirty = false;
            if (DirtyStatusChanged != null)
                DirtyStatusChanged(this, new EventArgs());
        }
    }
    #endregion

    #region Loading/Saving/New Files

    /// <summary>
    /// Resets the records, the file name and the season properties, then raises NewDataFile;
    /// thresholds and the dirty flag are not touched here.
    /// </summary>
    public void CreateNew()
    {
        _Records.Clear();
        _filename = null;

        _SeasonProperties = new SeasonProperties();

        if (NewDataFile != null)
            NewDataFile(this, new EventArgs());
    }

    public void LoadFromFile(string file)
    {
        LoadFile(file, false);
    }

    public void LoadFile(string file)
    {
        LoadFile(file, true);
    }

    /// <summary>
    /// With switchToFile true (LoadFile), CreateNew raises NewDataFile and the path becomes
    /// Filename, so Save writes back to it; with false (LoadFromFile), the contents are replaced
    /// but the current Filename stays. Either way the state now matches disk, so it is marked clean
    /// and FinishedLoading fires last, once everything is in place.
    /// </summary>
    private void LoadFile(string file, bool switchToFile)
    {
        if (switchToFile)
        {
            CreateNew();
        }
        else
        {
            _Records.Clear();
            _SeasonProperties = new SeasonProperties();
        }

        // read the settings file...
        SettingsReader.ReadSettings( file +".props", out _SeasonProperties, out _ModelThresholds );

        // read the data file
        FileReader data = new V7FileReader();
        foreach (InputRecord record in data.ReadFile(file) )
        {
                // Indexer assignment, so if the file repeats an id the last record read wins.
                _Records[record.RecordId] = record;
        }

        if (switchToFile)
            _filename = file;

        SetClean();
        if (FinishedLoading != null)
            FinishedLoading(this, new EventArgs());
    }

    #endregion
    #region Data Manipulation

    /// <summary>
    /// Dirty is set and DataUpdated is raised even for an empty collection.
    /// </summary>
    public void UpdateData(ICollection<InputRecord> records)
    {
        foreach (InputRecord record in records)
        {
            // overwrite/update any pre-existing record, or add brand-new record
            _Records[record.RecordId] = record;
        }

        SetDirty();

        if (DataUpdated != null)
        {
            DataUpdatedEventArgs args = new DataUpdatedEventArgs();
            DataUpdated(this, args);
        }
    }

    /// <summary>
    /// An id that is not present is ignored: no dirty flag and no DataRemoved event.
    /// </summary>
    public void RemoveData(int id)
    {
        if (_Records.ContainsKey(id))
        {
            _Records.Remove(id);

            SetDirty();

            if (DataRemoved != null)
            {
                DataRemovedEventArgs args = new DataRemovedEventArgs();
                DataRemoved(this, args);
            }
        }
    }

    #endregion
    /// <summary>
    /// Writes the records to the current Filename, then the settings to Filename + ".props", and
    /// only then clears the dirty flag and reports the saved name.
    /// </summary>
    public void Save()
    {
        FileWriter.WriteFile(this, _filename);
        SettingsWriter.WriteSettings( _SeasonProperties, _ModelThresholds, _filename + ".props");
        SetClean();

        if (DataFileSaved != null)
        {
            DataSavedEventArgs args = new DataSavedEventArgs();
            args.SaveFileName = _filename;
            DataFileSaved(this, args);
        }
        
    }
    public void SaveCopy(string file)
    {
        Save(file, true);
    }

    public void Save(string file)
    {
        Save(file, false);
    }

    /// <summary>
    /// A copy writes both files but leaves Filename and the dirty flag unchanged, so later Save
    /// calls still go to the original path; DataFileSaved fires in both cases and carries the
    /// target path.
    /// </summary>
    private void Save(string file, bool saveCopy)
    {
        FileWriter.WriteFile(this, file);
        SettingsWriter.WriteSettings( _SeasonProperties, _ModelThresholds, file + ".props");
        if ( !saveCopy )
        {
            SetFile(file);
            SetClean();
        }
        if (DataFileSaved != null)
        {
            DataSavedEventArgs args = new DataSavedEventArgs();
            args.SaveFileName = file;

            DataFileSaved(this, args);
        }
    }

    private void SetFile(string file)
    {
        _filename = file;

        if (PropertiesChanged != null)
            PropertiesChanged(this, new EventArgs());
    }
    #region Public Data Accessors

    public bool IsDirty
    {
        get
        {
            return _isDirty;
        }
    }

    /// <summary>
    /// SortedList.Values is a read-only live view in key order, so it reflects later edits and
    /// throws NotSupportedException if a caller tries to modify it.
    /// </summary>
    public IList<InputRecord> Records
    {
        get
        {
            return _Records.Values;
        }
    }

    public SeasonProperties SeasonProperties
    {
        get
        {
            return _SeasonProperties;
        }
    }

    public ModelThresholds ModelThresholds
    {
        get
        {
            return _ModelThresholds;
        }
    }

    /// <summary>
    /// IsEqual decides whether anything changed, and equal properties leave the stored object, the
    /// dirty flag and the events untouched. Thresholds are created only when missing, from the
    /// season type now stored, so a later change of season type does not rebuild existing
    /// thresholds.
    /// </summary>
    public void SetSeasonProperties(SeasonProperties props)
    {
        if ( _SeasonProperties == null || !_SeasonProperties.IsEqual(props) )
        {
            _SeasonProperties = props;

            SetDirty();

            if (PropertiesChanged != null)
                PropertiesChanged(this, new EventArgs());
        }

        if ( _ModelThresholds == null )
        {
            _ModelThresholds = new ModelThresholds( _SeasonProperties.SeasonType );
        }
    }
    #endregion
}
}
