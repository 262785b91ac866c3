using System.Runtime.CompilerServices;

namespace DalsaVo.ComSer
{
}
