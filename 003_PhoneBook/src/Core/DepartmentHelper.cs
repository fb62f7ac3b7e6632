using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core
{
    /// <summary>
    /// Сортирует подразделения по порядку и по алфавиту, а так же объединяет те узлы дерева,
    /// в которых всего один дочерний элемент.
    /// </summary>
    public static class DepartmentHelper
    {
        public static List<Department> GetActualDepartments(List<Department> departments)
        {
            for (var i = 0; i < departments.Count; i++)
                departments[i] = GetActualDepartment(departments[i]);
            return departments
                .OrderBy(x => x.Order)
                .ThenBy(x => x.Name)
                .ToList();
        }
        
        /// <summary>
        /// Follows chains of only-children down to the first node that has zero or several
        /// children. Each child inherits the Order of the top node.
        /// </summary>
        private static Department GetActualDepartment(Department department)
        {
            List<Department> childs = GetDepartmentChilds(department.ServerId);
            if (childs.Count == 1)
            {
                Department claslOrganizationChild = childs[0];
                // The child object itself is changed, so its Order stays changed for later callers
                // too.
                claslOrganizationChild.Order = department.Order;//да, пусть берет характеристики родителя. Так было реализовано в андроиде, оставил в еще и тут, чтобы работало одинаково
                department = GetActualDepartment(claslOrganizationChild);
            }

            return department;
        }

        public static List<Department> GetDepartmentChilds(string serverId)
        {
            return DataManager.Instance.GetDirectChildsOfDepartmentByParentId(serverId);
        }
    }
}
