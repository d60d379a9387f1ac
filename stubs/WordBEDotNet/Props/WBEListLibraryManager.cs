// Stands in for the native document engine: the user's library of list definitions, kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The bullet, numbering and multilevel list definitions that the lists galleries offer. It
    /// loads them from its file (a new library, with the built-in definitions, when the file is
    /// missing or unreadable) and saves them as XML.
    /// </summary>
    public class WBEListLibraryManager : IDisposable
    {
        private readonly List<NumberDefinitionRecord> _lists = new List<NumberDefinitionRecord>();

        /// <param name="tempFolder">Where the library may keep working files.</param>
        public WBEListLibraryManager(string pathToFile, string tempFolder)
        {
            try
            {
                if (System.IO.File.Exists(pathToFile))
                {
                    Load(XDocument.Load(pathToFile));
                }
            }
            catch (Exception)
            {
                _lists.Clear();
            }
            if (_lists.Count == 0)
            {
                AddBuiltIns();
            }
        }

        public IntVector getBulletedListIDs()
        {
            return IdsOf(EditorView.NumberingType.Bullet);
        }

        public IntVector getSingleLeveledListIDs()
        {
            return IdsOf(EditorView.NumberingType.Numbering);
        }

        public IntVector getMultiLeveledListIDs()
        {
            return IdsOf(EditorView.NumberingType.MultiLevel);
        }

        /// <summary>
        /// An editor of a copy of a library definition, or null for an unknown id.
        /// </summary>
        public NumberDefinitionEditor getListDefinition(int listId)
        {
            NumberDefinitionRecord record = _lists.FirstOrDefault(l => l.Id == listId);
            return record == null ? null : new NumberDefinitionEditor(record);
        }

        /// <summary>
        /// Adds a definition (unless the library has the same one), first in its gallery.
        /// </summary>
        public void addListDefinition(NumberDefinitionEditor editor, int level)
        {
            NumberDefinitionRecord record = editor.Commit();
            if (_lists.Any(l => l.SameLevels(record)))
            {
                return;
            }
            record.Id = _lists.Count == 0 ? 1 : _lists.Max(l => l.Id) + 1;
            _lists.Insert(0, record);
        }

        public void removeListDefinition(int listId)
        {
            _lists.RemoveAll(l => l.Id == listId);
        }

        public WBEListPreviewDrawer getListPreviewDrawer()
        {
            return new WBEListPreviewDrawer(id => _lists.FirstOrDefault(l => l.Id == id));
        }

        public void save(string path)
        {
            XElement root = new XElement("lists",
                _lists.Select(list => new XElement("list",
                    new XAttribute("id", list.Id),
                    new XAttribute("type", list.Type),
                    Enumerable.Range(0, NumberDefinitionRecord.LevelCount).Select(i => new XElement("level",
                        Values("value", list.Levels[i]),
                        Values("span", list.LevelSpans[i]))))));
            new XDocument(root).Save(path);
        }

        /// <summary>
        /// Lets the library's file go (the definitions stay in memory).
        /// </summary>
        public void closeListLibraryDocument()
        {
        }

        public void Dispose()
        {
        }

        private IntVector IdsOf(EditorView.NumberingType type)
        {
            IntVector ids = new IntVector();
            ids.AddRange(_lists.Where(l => l.Type == type).Select(l => l.Id));
            return ids;
        }

        private void AddBuiltIns()
        {
            List<NumberDefinitionRecord> lists = new List<NumberDefinitionRecord>
            {
                NumberDefinitionRecord.Bullet("\u2022", "Symbol"),
                NumberDefinitionRecord.Bullet("o", "Courier New"),
                NumberDefinitionRecord.Bullet("\u25AA", "Wingdings"),
                NumberDefinitionRecord.Bullet("\u2756", "Wingdings"),
                NumberDefinitionRecord.Bullet("\u27A2", "Wingdings"),
                NumberDefinitionRecord.Bullet("\u2713", "Wingdings"),
                NumberDefinitionRecord.Numbering(NumberFormatProperty.DECIMAL, "."),
                NumberDefinitionRecord.Numbering(NumberFormatProperty.DECIMAL, ")"),
                NumberDefinitionRecord.Numbering(NumberFormatProperty.UPPERROMAN, "."),
                NumberDefinitionRecord.Numbering(NumberFormatProperty.UPPERLETTER, "."),
                NumberDefinitionRecord.Numbering(NumberFormatProperty.LOWERLETTER, ")"),
                NumberDefinitionRecord.Numbering(NumberFormatProperty.LOWERLETTER, "."),
                NumberDefinitionRecord.Numbering(NumberFormatProperty.LOWERROMAN, "."),
                NumberDefinitionRecord.MultiLevel(false),
                NumberDefinitionRecord.MultiLevel(true),
            };
            for (int i = 0; i < lists.Count; i++)
            {
                lists[i].Id = i + 1;
            }
            _lists.AddRange(lists);
        }

        private void Load(XDocument document)
        {
            foreach (XElement list in document.Root.Elements("list"))
            {
                NumberDefinitionRecord record = new NumberDefinitionRecord
                {
                    Id = (int)list.Attribute("id"),
                    Type = (EditorView.NumberingType)Enum.Parse(typeof(EditorView.NumberingType), (string)list.Attribute("type")),
                };
                foreach (XElement level in list.Elements("level").Take(NumberDefinitionRecord.LevelCount))
                {
                    record.Levels.Add(Read(level.Elements("value")));
                    record.LevelSpans.Add(Read(level.Elements("span")));
                }
                if (record.Levels.Count == NumberDefinitionRecord.LevelCount)
                {
                    _lists.Add(record);
                }
            }
        }

        /// <summary>
        /// A property store as elements; only the value kinds the definitions hold (int, float,
        /// bool, string) are kept.
        /// </summary>
        private static IEnumerable<XElement> Values(string elementName, PropertyStore store)
        {
            return store.Where(p => p.Value is int || p.Value is float || p.Value is bool || p.Value is string)
                .Select(p => new XElement(elementName,
                    new XAttribute("name", p.Key),
                    new XAttribute("kind", p.Value.GetType().Name),
                    new XAttribute("value", Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }

        private static PropertyStore Read(IEnumerable<XElement> elements)
        {
            PropertyStore store = new PropertyStore();
            foreach (XElement element in elements)
            {
                string value = (string)element.Attribute("value");
                switch ((string)element.Attribute("kind"))
                {
                    case "Int32":
                        store.Set((string)element.Attribute("name"), int.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "Single":
                        store.Set((string)element.Attribute("name"), float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "Boolean":
                        store.Set((string)element.Attribute("name"), bool.Parse(value));
                        break;
                    default:
                        store.Set((string)element.Attribute("name"), value);
                        break;
                }
            }
            return store;
        }
    }
}
