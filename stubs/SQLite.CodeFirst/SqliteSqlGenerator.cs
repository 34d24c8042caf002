// Stand-in for the SQLite.CodeFirst library (not served by NuGet): turns the store model that EF6
// builds into the CREATE TABLE statements of an SQLite schema (columns, primary keys and foreign
// keys), the one member that the program calls.
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Text;

namespace SQLite.CodeFirst
{
    public class SqliteSqlGenerator
    {
        public string Generate(EdmModel storeModel)
        {
            var sql = new StringBuilder();
            var container = storeModel.Container;
            foreach (var set in container.EntitySets)
            {
                var columns = new List<string>();
                var keys = set.ElementType.KeyMembers.Select(k => k.Name).ToList();
                foreach (var property in set.ElementType.Properties)
                {
                    // SQLite generates a key only for a column declared exactly INTEGER PRIMARY KEY (the
                    // provider names it int), and EF leaves an identity key out of its inserts.
                    var identity = keys.Count == 1 && keys[0] == property.Name && property.IsStoreGeneratedIdentity;
                    var column = $"[{property.Name}] {(identity ? "INTEGER" : property.TypeName)}";
                    if (keys.Count == 1 && keys[0] == property.Name)
                        column += identity ? " PRIMARY KEY AUTOINCREMENT" : " PRIMARY KEY";
                    if (!property.Nullable) column += " NOT NULL";
                    columns.Add(column);
                }
                if (keys.Count > 1)
                    columns.Add($"PRIMARY KEY ({string.Join(", ", keys.Select(k => $"[{k}]"))})");
                foreach (var association in container.AssociationSets.Where(a => a.ElementType.Constraint != null))
                {
                    var constraint = association.ElementType.Constraint;
                    var dependent = association.AssociationSetEnds[constraint.ToRole.Name].EntitySet;
                    if (dependent != set) continue;
                    var principal = association.AssociationSetEnds[constraint.FromRole.Name].EntitySet;
                    var foreignKey = $"FOREIGN KEY ({string.Join(", ", constraint.ToProperties.Select(p => $"[{p.Name}]"))}) " +
                        $"REFERENCES [{TableName(principal)}] ({string.Join(", ", constraint.FromProperties.Select(p => $"[{p.Name}]"))})";
                    if (constraint.FromRole.DeleteBehavior == OperationAction.Cascade) foreignKey += " ON DELETE CASCADE";
                    columns.Add(foreignKey);
                }
                sql.Append($"CREATE TABLE [{TableName(set)}] ({string.Join(", ", columns)});\n");
            }
            return sql.ToString();
        }

        private static string TableName(EntitySet set) => set.Table ?? set.Name;
    }
}
