-- Fila única de parámetros de la aplicación: base máxima de cotización mensual (4909,50 euros, la de
-- 2025), presentación Delt@ (1) y representación de la propia empresa (0). La mutua y los documentos
-- de CAT365 los fija el usuario en la pantalla de parámetros.
INSERT INTO PARAMETROS (MAXBASEREG, MUTUA, CAT365, TIPOEMPRESA, TIPOIPFEMPRESA, CLAVEIPFEMPRESA, TIPOIPFCAT365, CLAVEIPFCAT365, TIPOIPFMUTUA, CLAVEIPFMUTUA) VALUES (4909.5, NULL, '1', '0', NULL, NULL, NULL, NULL, NULL, NULL);
