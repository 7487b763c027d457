-- Permisos por defecto, para los usuarios sin fila propia: gestión de partes concedida (0),
-- administración de usuarios, parámetros y borrado denegados (1)
INSERT INTO Seguridad (usuario, nombre, admu, confp, borr, gest) VALUES ('DEFAULT', 'DEFAULT', 1, 1, 1, 0);
