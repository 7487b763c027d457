# Genera las imágenes de marcador de posición que usa el marco MVVM (cuadros de mensaje y SplashScreen):
# PNG lisos (Resources/Images/Error|Info|Help|Default.png, splash_screen.png) y fenlaro.ico, un .ico real de 32x32 y 32 bpp.
# Uso: python3 GenerarImagenes.py (desde cualquier carpeta).
import os, struct, zlib

def png(ancho, alto, rgba):
    filas = b''.join(b'\x00' + bytes(rgba) * ancho for _ in range(alto))
    def bloque(tipo, datos):
        return struct.pack('>I', len(datos)) + tipo + datos + struct.pack('>I', zlib.crc32(tipo + datos) & 0xffffffff)
    return (b'\x89PNG\r\n\x1a\n' + bloque(b'IHDR', struct.pack('>IIBBBBB', ancho, alto, 8, 6, 0, 0, 0))
            + bloque(b'IDAT', zlib.compress(filas, 9)) + bloque(b'IEND', b''))

def ico(ancho, alto, bgra):
    colores = bytes(bgra) * (ancho * alto)
    mascara = b'\x00' * (((ancho + 31) // 32) * 4 * alto)
    dib = struct.pack('<IiiHHIIiiII', 40, ancho, alto * 2, 1, 32, 0, len(colores) + len(mascara), 0, 0, 0, 0) + colores + mascara
    return struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', ancho, alto, 0, 0, 1, 32, len(dib), 22) + dib

carpeta = os.path.dirname(os.path.abspath(__file__))
imagenes = os.path.join(carpeta, 'Images')
for nombre, color in [('Error.png', (200, 40, 40, 255)), ('Info.png', (40, 90, 200, 255)),
                      ('Help.png', (40, 150, 70, 255)), ('Default.png', (128, 128, 128, 255))]:
    open(os.path.join(imagenes, nombre), 'wb').write(png(32, 32, color))
open(os.path.join(imagenes, 'fenlaro.ico'), 'wb').write(ico(32, 32, (160, 80, 0, 255)))
open(os.path.join(carpeta, '..', 'splash_screen.png'), 'wb').write(png(400, 250, (255, 255, 255, 255)))
