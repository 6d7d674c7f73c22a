using UnityEngine;

public partial class GOTools{
}
